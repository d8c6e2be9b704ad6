namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The status marker of a shop item's dashboard: none, the item locked, or its next upgrade
    /// locked.
    /// </summary>
    public enum DashboardStatus
    {
        Default,
        Locked,
        UpgradeLocked
    }
}
