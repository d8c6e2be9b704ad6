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
        }

        public long Value { get; private set; }
    }
}
