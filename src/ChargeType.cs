namespace GalriVo.Inverse
{
    /// <summary>
    /// What a store item costs, as the content's costType numbers it (1 when absent).
    /// </summary>
    public enum ChargeType
    {
        Crystal = 1,
        Coin,
        IAP,
    }
}
