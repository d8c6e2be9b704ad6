using System.Collections.Generic;

namespace Mivezo.Domain.Game.UI
{
    /// <summary>
    /// A level's configuration: its name and title, the text keys of its objectives (main, first
    /// bonus, second bonus), the gold and gems each objective gives the first time and on a replay,
    /// what the backpack recommends and offers for it, and the foes it unlocks.
    /// </summary>
    public class LevelProperties
    {
        public string scene = string.Empty;

        /// <summary>
        /// The name the map shows, such as "2.1".
        /// </summary>
        public string name = string.Empty;

        /// <summary>
        /// The text key of the level's title.
        /// </summary>
        public string levelDesc = string.Empty;

        public List<string> objectiveDescriptions = new List<string>();

        /// <summary>
        /// The ids of the recommendations the backpack shows before the level; the first is used.
        /// </summary>
        public List<string> recommendations = new List<string>();

        /// <summary>
        /// The id of the special pack offered for the level, or empty.
        /// </summary>
        public string specialPack = string.Empty;

        /// <summary>
        /// The arena's foes (by their kind's name) that completing the level unlocks.
        /// </summary>
        public List<string> unlocksBosses = new List<string>();

        public float mainObjectiveRewardGold;
        public float mainObjectiveRewardGems;
        public float firstObjectiveRewardGold;
        public float firstObjectiveRewardGems;
        public float secondaryObjectiveRewardGold;
        public float secondaryObjectiveRewardGems;

        public float mainObjectiveRepeatRewardGold;
        public float mainObjectiveRepeatRewardGems;
        public float firstObjectiveRepeatRewardGold;
        public float firstObjectiveRepeatRewardGems;
        public float secondaryObjectiveRepeatRewardGold;
        public float secondaryObjectiveRepeatRewardGems;

        // A duel map's rewards: for a win (before the shop's multiplier), and for a loss or a draw.
        public float realMainObjectiveGoldReward;
        public float realMainObjectiveGemsReward;
        public float realMainObjectiveFailGoldReward;
        public float realMainObjectiveFailGemsReward;
    }
}
