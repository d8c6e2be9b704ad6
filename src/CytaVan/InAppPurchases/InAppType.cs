namespace CytaVan.InAppPurchases
{
    /// <summary>
    /// How the store treats a product: a consumable is consumed after each purchase and can be
    /// bought again; the others stay owned and come back on a restore.
    /// </summary>
    public enum InAppType
    {
        Consumable = 0,
        NonConsumable,
        Subscription
    }
}
