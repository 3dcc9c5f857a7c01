namespace GalriVo.Inverse
{
    /// <summary>
    /// Kinds of items and rewards as the data numbers them: equipment kinds (1 weapon, 2 armor), the
    /// hero content type of bag items (25), and the reward kinds the achievement rewards use.
    /// </summary>
    public enum ItemType
    {
        ITEM_TYPE_WEAPON = 1,
        ITEM_TYPE_ARMOR = 2,
        REWARD_ITEM_ITEM = 1,
        REWARD_ITEM_ENERGY = 3,
        REWARD_ITEM_COINS = 4,
        REWARD_ITEM_PLAYER = 5,
        REWARD_ITEM_HERO = 25,
        REWARD_ITEM_HEROTYPE = 26,
        ITEMDATA_ITEMTYPE_HERO = 25,
    }
}
