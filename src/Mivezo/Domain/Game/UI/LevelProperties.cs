using System.Collections.Generic;

namespace Mivezo.Domain.Game.UI
{
    /// <summary>
    /// A level's configuration: the text keys of its objectives (main, first bonus, second bonus)
    /// and the gold and gems each objective gives the first time and on a replay.
    /// </summary>
    public class LevelProperties
    {
        public string scene = string.Empty;
        public List<string> objectiveDescriptions = new List<string>();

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
