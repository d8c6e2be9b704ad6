namespace Mivezo.Domain.App.Wallet
{
    /// <summary>
    /// The wallet's currencies that an item can be paid in.
    /// </summary>
    public enum CurrencyType
    {
        Gold,
        Gems
    }
}
