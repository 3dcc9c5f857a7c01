namespace GalriVo.Inverse
{
    public class PlayerClassRecord
    {
        /// <summary>
        /// Basic class ids a hero class lists in basicClassList.
        /// </summary>
        public static class PlayerClassType
        {
            public const int ATTACKER = 1;
            public const int TANK = 2;
            public const int SUPPORT = 3;
        }
    }
}
