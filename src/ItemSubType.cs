namespace GalriVo.Inverse
{
    /// <summary>
    /// Equipment sizes, largest first.
    /// </summary>
    public enum ItemSubType
    {
        ITEM_SUBTYPE_LARGE = 1,
        ITEM_SUBTYPE_MID_LARGE = 2,
        ITEM_SUBTYPE_MID_SMALL = 3,
        ITEM_SUBTYPE_SMALL = 4,
    }
}
