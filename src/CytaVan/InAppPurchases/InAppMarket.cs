namespace CytaVan.InAppPurchases
{
    /// <summary>
    /// The store a product is sold in.
    /// </summary>
    public enum InAppMarket
    {
        GoogleMarket = 0,
        AppleStore
    }
}
