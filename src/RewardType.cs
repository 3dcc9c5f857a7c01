namespace GalriVo.Inverse
{
    /// <summary>
    /// Reward kinds (see ContentValueDefine). A multi reward lists character ids in its parameters.
    /// </summary>
    public enum RewardType
    {
        RewardTypeCharacter = 1,
        CRYSTAL = 3,
        GACHA_TICKET = 4,
        COIN = 6,
        EXP_ITEM = 7,
        STAMINA_ITEM = 8,
        RewardTypeMulti = 9,
    }
}
