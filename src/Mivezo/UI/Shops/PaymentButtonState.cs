namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The state of an item's payment button. The upgrade levels start at 3 and follow in order:
    /// callers map an item level n to (PaymentButtonState)(3 + n).
    /// </summary>
    public enum PaymentButtonState
    {
        Hide = 0,
        Buy = 1,
        Recover = 2,
        LevelDefault = 3,
        Level1 = 4,
        Level2 = 5,
        Level3 = 6,
        Level4 = 7,
        Level5 = 8,
        UpgradeLocked = 9,
        RecoverByAd = 10
    }
}
