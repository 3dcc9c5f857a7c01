namespace EavyBookData
{
    /// <summary>
    /// Item types of reward records, compared with their int ItemType.
    /// </summary>
    public static class ItemType
    {
        public const int Equipment = 28;
    }
}
