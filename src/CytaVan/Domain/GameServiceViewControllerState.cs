namespace CytaVan.Domain
{
    /// <summary>
    /// The game service's own screen to open.
    /// </summary>
    public enum GameServiceViewControllerState
    {
        Default,
        Leaderboards,
        Achievements,
        Challenges
    }
}
