namespace Mivezo.Domain.Game.Mission
{
    /// <summary>
    /// What an objective does to its linked object once it is complete.
    /// </summary>
    public enum DoAfter
    {
        Nothing = 0,
        Disable = 1,
        Enable = 2
    }
}
