namespace GalriVo.Utility.Math
{
    /// <summary>
    /// How a BezierPath eases its progress.
    /// </summary>
    public enum AnimateCurveType
    {
        ANIMATION_CURVE_LINEAR,
        ANIMATION_CURVE_EASEINOUT,
        ANIMATION_CURVE_EASEIN,
        ANIMATION_CURVE_EASEOUT,
    }
}
