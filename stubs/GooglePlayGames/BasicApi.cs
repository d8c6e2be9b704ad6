// Stand-in for the Google Play Games plugin: the basic API's values: status codes, player statistics,
// leaderboard queries and their answers, game requests.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
        Success = 0
    }

    public enum LeaderboardStart
    {
        TopScores = 1
    }

    public enum LeaderboardCollection
    {
        Public = 1
    }

    public enum LeaderboardTimeSpan
    {
        AllTime = 3
    }

    public enum GPGameRequestType
    {
    }

    public class GPGameRequest
    {
    }

    public class GooglePlayConnectionResult
    {
    }

    public class LeaderboardScoreData
    {
        public IScore[] Scores { get; internal set; }
    }

    // The service has no statistics for a player here: every value is absent.
    public class PlayerStats
    {
        public bool Valid { get; internal set; }
        public int NumberOfPurchases { get; internal set; }
        public int NumberOfSessions { get; internal set; }
        public float AvgSessonLength { get; internal set; }
        public int DaysSinceLastPlayed { get; internal set; }
        public float SessPercentile { get; internal set; }
        public float ChurnProbability { get; internal set; }

        public bool HasNumberOfPurchases()
        {
            return false;
        }

        public bool HasNumberOfSessions()
        {
            return false;
        }

        public bool HasAvgSessonLength()
        {
            return false;
        }

        public bool HasDaysSinceLastPlayed()
        {
            return false;
        }

        public bool HasSessPercentile()
        {
            return false;
        }

        public bool HasChurnProbability()
        {
            return false;
        }
    }
}
