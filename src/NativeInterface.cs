using UnityEngine;

namespace GalriVo.Inverse
{
/// <summary>
/// Placeholder store bridge: every call returns a fixed value, so no native purchase flow runs
/// through this class.
/// </summary>
public class IAPAppStore : MonoBehaviour
{

    internal static int _GetIAPState()
    {
        return 0;
    }

    internal static int _GetIAPResult()
    {
        return 0;
    }

    /// <summary>
    /// Always false here, so callers waiting on readiness never see the store as ready.
    /// </summary>
    internal static bool _ReadyState()
    {
        return false;
    }

    private static string _GetIAPItems()
    {
        return string.Empty;
    }

    internal static string _GetLastUnverifiedPurchaseData()
    {
        return string.Empty;
    }

    internal static void _InitWithProductIdentifiers(string skus)
    {
    }

    internal static string _RequestIAPItems(string skus)
    {
        return string.Empty;
    }

    internal static bool _BuyProduct(string sku)
    {
        return false;
    }

    private static string _GetUnverifiedPurchaseFilepath()
    {
        return string.Empty;
    }

    /// <summary>
    /// Always true, unlike the other queries, so any URL check passes.
    /// </summary>
    private static bool _CanOpenURL(string url)
    {
        return true;
    }

    internal static string _GetReceipt()
    {
        return string.Empty;
    }

    private static string _GetOriginReceipt()
    {
        return string.Empty;
    }

    private static bool _RestorePurchases(string skus)
    {
        return false;
    }

    private static string _GetRestoredPurchases()
    {
        return string.Empty;
    }
}

/// <summary>
/// Plain data holder for one store product; fields are read by StoreIAPProduct for its price and
/// description.
/// </summary>
public class ProductInfo
{
    /// <summary>
    /// The product name.
    /// </summary>
    public string title;
    /// <summary>
    /// The numeric price value.
    /// </summary>
    public float price;
    /// <summary>
    /// The ISO-4217 currency code for price and original price.
    /// </summary>
    public string priceLocale;
    /// <summary>
    /// The formatted price string.
    /// </summary>
    public string formattedPrice;
    /// <summary>
    /// The product description.
    /// </summary>
    public string description;
    /// <summary>
    /// The product description in the language language of the device store.
    /// </summary>
    public string localizedDescription;
    /// <summary>
    /// The product identifier.
    /// </summary>
    public string productIdentifier;

    /// <summary>
    /// The identifier is placed first in the output although it is argument {6}, the last in the
    /// list.
    /// </summary>
    public override string ToString ()
    {
        return string.Format(
            "ID: {6}, Title: {0}, Price: {1}, Price Locale: {2}, Formatted Price: {3}, Description: {4}, Localized Description: {5}",
            title,
            price,
            priceLocale,
            formattedPrice,
            description,
            localizedDescription,
            productIdentifier
        );
    }
}

} //namespace GalriVo.Inverse
