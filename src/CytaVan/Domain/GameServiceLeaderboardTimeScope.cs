namespace CytaVan.Domain
{
    /// <summary>
    /// The period whose scores a leaderboard screen shows.
    /// </summary>
    public enum GameServiceLeaderboardTimeScope
    {
        Today,
        Week,
        AllTime
    }
}
