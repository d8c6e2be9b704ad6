namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The colours a shop item's dashboard is drawn in: its usual look, locked (grey), needing
    /// recovery (red) or ready to upgrade.
    /// </summary>
    public enum DashboardColorScheme
    {
        Default,
        Locked,
        Recovery,
        Upgrade
    }
}
