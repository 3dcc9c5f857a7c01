namespace GalriVo.Inverse
{
    public static class MathUtility
    {
        /// <summary>
        /// The largest int not above value: 2.7 gives 2, -0.5 gives -1.
        /// </summary>
        public static int FloorToInt(float value)
        {
            return (int)System.Math.Floor(value);
        }
    }
}
