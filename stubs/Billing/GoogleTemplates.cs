// Stand-in for the Android billing plugin: a product's details, a purchase record, and the inventory of both.
using System.Collections.Generic;

public enum GoogleProductPurchaseState
{
    PURCHASED = 0,
    CANCELED = 1,
    REFUNDED = 2
}

public class GoogleProductTemplate
{
    public string SKU;
    public string LocalizedPrice;
    public float Price;
    public string PriceCurrencyCode;
}

public class GooglePurchaseTemplate
{
    public string orderId;
    public string packageName;
    public string SKU;
    public GoogleProductPurchaseState state;
    public string originalJson;
    // No key is made: a purchase of the stand-in carries no signature.
    public string signature = string.Empty;

    public override string ToString()
    {
        return string.Format("[Purchase {0} {1} {2}]", orderId, SKU, state);
    }
}

public class AndroidInventory
{
    private readonly List<GoogleProductTemplate> _products = new List<GoogleProductTemplate>();
    private readonly List<GooglePurchaseTemplate> _purchases = new List<GooglePurchaseTemplate>();

    public List<GoogleProductTemplate> Products
    {
        get { return _products; }
    }

    public List<GooglePurchaseTemplate> Purchases
    {
        get { return _purchases; }
    }

    public GoogleProductTemplate GetProductDetails(string SKU)
    {
        return _products.Find(p => p.SKU == SKU);
    }
}
