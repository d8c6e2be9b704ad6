namespace Mivezo.UI.Shops
{
    /// <summary>
    /// What a price button asks for: game coins, real money, gems, or watching an ad.
    /// </summary>
    public enum PaymentButtonCurrency
    {
        Coins = 0,
        Money,
        Gems,
        Ads
    }
}
