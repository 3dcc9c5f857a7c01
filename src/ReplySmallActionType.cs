namespace GalriVo.Inverse
{
    /// <summary>
    /// Outcome codes in small action replies such as the mail action reply (1810 there means the
    /// mails were deleted).
    /// </summary>
    public enum ReplySmallActionType : uint
    {
        Success = 1809,
    }
}
