namespace GalriVo.Inverse
{
    /// <summary>
    /// Client sound ids by screen.
    /// </summary>
    public class SoundInfo
    {
        public enum UI_SE_Main
        {
            Quest_Battle = 1064,
        }
    }
}
