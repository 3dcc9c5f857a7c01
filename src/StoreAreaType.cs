namespace GalriVo.Inverse
{
    /// <summary>
    /// The kind of a store section, as the content's sale area type numbers it (1 when absent).
    /// </summary>
    public enum StoreAreaType
    {
        Small = 1,
        Large,
        Stamina,
        BagSlot,
        Gacha,
    }
}
