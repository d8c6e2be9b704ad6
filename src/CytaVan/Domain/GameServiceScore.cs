using UnityEngine.SocialPlatforms;

namespace CytaVan.Domain
{
    /// <summary>
    /// A score on a game service leaderboard.
    /// </summary>
    public class GameServiceScore
    {
        public GameServiceScore(IScore score)
        {
            Value = score.value;
            PlayerId = score.userID;
            LeaderboardId = score.leaderboardID;
        }

        public long Value { get; private set; }

        public string PlayerId { get; private set; }

        public string LeaderboardId { get; private set; }
    }
}
