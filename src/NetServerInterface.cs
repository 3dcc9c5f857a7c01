namespace GalriVo.Inverse
{
    public class NetServerInterface
    {
        /// <summary>
        /// Reward item types as the server and the store views number them.
        /// </summary>
        public static class WebContentType
        {
            public const int HeroRing = 2;
            public const int CurrencyForCrystal = 3;
            public const int GachaTicket = 4;
            public const int CurrencyForGold = 6;
        }
    }
}
