namespace GalriVo.Inverse
{
    /// <summary>
    /// Kinds of items and rewards as the data numbers them: equipment kinds (weapon, armor), the
    /// hero content type of bag items, and the reward kinds the achievement rewards use, each taken
    /// from ContentValueDefine.
    /// </summary>
    public enum ItemType
    {
        ITEM_TYPE_WEAPON = ContentValueDefine.ContentItemTypeWeapon,
        ITEM_TYPE_ARMOR = ContentValueDefine.ContentItemTypeArmor,
        REWARD_ITEM_ITEM = ContentValueDefine.ContentRewardTypeEquipment,
        REWARD_ITEM_ENERGY = ContentValueDefine.ContentRewardTypeCrystal,
        REWARD_ITEM_COINS = ContentValueDefine.ContentRewardTypeCoin,
        REWARD_ITEM_PLAYER = ContentValueDefine.ContentRewardTypeHero,
        REWARD_ITEM_HERO = ContentValueDefine.ContentRewardTypeHero,
        REWARD_ITEM_HEROTYPE = ContentValueDefine.ContentRewardTypeHeroClass,
        ITEMDATA_ITEMTYPE_HERO = ContentValueDefine.ContentTypeHero,
    }
}
