namespace GalriVo.Inverse
{
    /// <summary>
    /// Item kinds of the gacha pages: a ticket reward (reward type 4) and the egg, an item content (28).
    /// </summary>
    public enum ItemIndexes
    {
        GACHATICKET = 4,
        DEMONEGG = 28,
    }
}
