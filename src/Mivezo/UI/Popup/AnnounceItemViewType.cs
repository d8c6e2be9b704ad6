namespace Mivezo.UI.Popup
{
    /// <summary>
    /// What an item entry of an announcement or a backpack list shows: its price, its details, a buy
    /// button, or that it is owned (and what the owned item still needs).
    /// </summary>
    public enum AnnounceItemViewType
    {
        Price = 0,
        Details = 1,
        Buy = 2,
        Acquired = 3,
        AcquiredForTest = 4,
        AcquiredNeedEquip = 5,
        AcquiredNeedUpgrade = 6,
        AcquiredNeedRecover = 7
    }
}
