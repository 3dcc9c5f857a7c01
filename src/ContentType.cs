namespace GalriVo.Inverse
{
    /// <summary>
    /// Content type numbers that pages pass to the loaders as plain ints.
    /// </summary>
    public static class ContentType
    {
        public const int StageChallenge = 24;
        public const int Hero = 25;
        /// <summary>The chest's texture atlas (a TextureAtlasContent pack).</summary>
        public const int CONTENT_TYPE_CHEST_UI = 54;
    }
}
