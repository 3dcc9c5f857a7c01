namespace GalriVo.Inverse
{
    /// <summary>
    /// Server error codes the client tells apart by name.
    /// </summary>
    public enum ErrorID
    {
        ERROR_CODE_QUEST_GACHA_NOT_IN_SCHEDULED = 0x0E00,
    }
}
