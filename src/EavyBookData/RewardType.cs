namespace EavyBookData
{
    /// <summary>
    /// Reward kinds stored into RewardItem.type (see ContentValueDefine).
    /// </summary>
    public static class RewardType
    {
        public const int Crystal = 3;
        public const int GachaTicket = 4;
        public const int Gold = 6;
    }
}
