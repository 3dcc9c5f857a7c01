namespace GalriVo.Inverse
{
    /// <summary>
    /// Client sound ids (above 1000, named in the sound config) of the stage page.
    /// </summary>
    public static class AudioID
    {
        public const int UI_stage_back = 1060;
        public const int UI_stage_battle = 1061;
        public const int UI_stage_iteminfo = 1062;
        public const int UI_stage_selectdifficult = 1063;
    }
}
