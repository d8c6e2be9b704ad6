using System;

namespace CytaVan.Scene
{
    /// <summary>
    /// Names the leaderboard that a scene's scores are posted to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LeaderBoardIDAttribute : Attribute
    {
        private readonly string _leaderBoardId;

        public LeaderBoardIDAttribute(string leaderBoardId)
        {
            _leaderBoardId = leaderBoardId;
        }

        public string LeaderBoardId
        {
            get { return _leaderBoardId; }
        }
    }
}
