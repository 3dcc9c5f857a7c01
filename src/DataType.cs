namespace GalriVo.Inverse
{
    /// <summary>
    /// Content types of the battle data, as ContentManager.GetContent takes them.
    /// </summary>
    public static class DataType
    {
        public const int STAGE = 24;
        public const int ENEMY = 27;
    }
}
