namespace GalriVo.Inverse
{
    /// <summary>
    /// Whose event a buff condition reacts to, read from an int parameter.
    /// </summary>
    public enum RelationType
    {
        Any = 0,
        Self = 1,
        Target = 2,
        NotTarget = 3,
    }
}
