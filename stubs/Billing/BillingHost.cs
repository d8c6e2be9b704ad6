// Stand-in for the Android billing plugin: the host's part, what the store console and the player's account
// hold. Products have the prices a test gives; the player owns what a paid purchase gave. Purchases are
// not paid unless a test calls PayPurchases(true). Forgotten when the engine starts afresh.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class BillingHost
{
    private static readonly Dictionary<string, GoogleProductTemplate> _prices = new Dictionary<string, GoogleProductTemplate>();
    private static readonly List<GooglePurchaseTemplate> _owned = new List<GooglePurchaseTemplate>();
    private static bool _pays;
    private static int _orders;

    [ModuleInitializer]
    internal static void ForgetOnRestart()
    {
        Engine.LibraryReset += Reset;
    }

    internal static bool Pays
    {
        get { return _pays; }
    }

    internal static List<GooglePurchaseTemplate> Owned
    {
        get { return _owned; }
    }

    public static void PayPurchases(bool pays)
    {
        _pays = pays;
    }

    public static void SetPrice(string sku, float price, string currencyCode, string localizedPrice)
    {
        _prices[sku] = new GoogleProductTemplate
        {
            SKU = sku,
            Price = price,
            PriceCurrencyCode = currencyCode,
            LocalizedPrice = localizedPrice
        };
    }

    // What the player owns now: bought and not consumed.
    public static IReadOnlyList<GooglePurchaseTemplate> OwnedPurchases
    {
        get { return _owned; }
    }

    internal static GoogleProductTemplate Product(string sku)
    {
        GoogleProductTemplate product;
        return _prices.TryGetValue(sku, out product) ? product : null;
    }

    internal static GooglePurchaseTemplate Own(string sku)
    {
        _orders++;
        string orderId = "GPA.0000-" + _orders.ToString("D4");
        GooglePurchaseTemplate purchase = new GooglePurchaseTemplate
        {
            orderId = orderId,
            packageName = Application.identifier,
            SKU = sku,
            state = GoogleProductPurchaseState.PURCHASED,
            originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}"
        };
        _owned.Add(purchase);
        return purchase;
    }

    private static void Reset()
    {
        _prices.Clear();
        _owned.Clear();
        _pays = false;
        _orders = 0;
        AndroidInAppPurchaseManager.Reset();
    }
}
