namespace GalriVo.Inverse
{
    /// <summary>
    /// The gachas the tutorial offers, in the order TutorialLauncher lists them.
    /// </summary>
    public enum GachaIDEnum
    {
        Bearduece = 1,
        WaterFairy,
        FireFairy,
    }
}
