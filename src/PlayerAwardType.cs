namespace GalriVo.Inverse
{
    /// <summary>
    /// Award kinds of achievement rewards; a hero award names a hero class (content type 26).
    /// </summary>
    public enum PlayerAwardType
    {
        PlayerAward_Decoration = 10,
        PlayerAward_Collection = 11,
        PlayerAward_Hero = 26,
    }
}
