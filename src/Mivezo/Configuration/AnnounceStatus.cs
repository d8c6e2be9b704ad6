namespace Mivezo.Configuration
{
    /// <summary>
    /// Where an announcement stands for the player: still to be shown, seen, or turned down.
    /// </summary>
    public enum AnnounceStatus
    {
        ToView = 0,
        Done = 1,
        Ignored = 2
    }
}
