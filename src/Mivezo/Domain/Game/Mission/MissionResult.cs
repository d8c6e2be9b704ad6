using System.Collections.Generic;
using Mivezo.App;
using Mivezo.Domain.Game.UI;

namespace Mivezo.Domain.Game.Mission
{
    /// <summary>
    /// What a finished mission gives: for a won mission, the gold and gems of each of the level's
    /// objectives (main, first and second bonus) completed in it, the first-time rewards until the
    /// level's main objective has once succeeded and the replay rewards after, times the shop's
    /// multiplier. A failed mission gives nothing.
    /// </summary>
    public class MissionResult
    {
        private static readonly ObjectiveType[] RewardedObjectives = { ObjectiveType.Main, ObjectiveType.BonusFirst, ObjectiveType.BonusSecond };

        private readonly bool _isWon;
        private readonly int _gold;
        private readonly int _gems;

        private MissionResult(bool isWon, int gold, int gems)
        {
            _isWon = isWon;
            _gold = gold;
            _gems = gems;
        }

        public int Gold
        {
            get { return _gold; }
        }

        public int Gems
        {
            get { return _gems; }
        }

        /// <summary>
        /// The result of the mission just played on the level, from the objectives' results
        /// recorded in it.
        /// </summary>
        public static MissionResult Create(LevelItem level, LevelProperties properties, bool isWon, int multiplier)
        {
            bool isReplay = level.GetObjectiveStatus((int)ObjectiveType.Main) == (int)LevelObjectiveStatus.Success;
            if (!isWon)
            {
                return new MissionResult(false, 0, 0);
            }
            float gold = 0f;
            float gems = 0f;
            foreach (ObjectiveType objective in RewardedObjectives)
            {
                if (LevelItem.GetNewObjectiveStatus((int)objective) == (int)LevelItemObjectiveState.Complete)
                {
                    gold += GetGoldReward(properties, objective, isReplay);
                    gems += GetGemsReward(properties, objective, isReplay);
                }
            }
            return new MissionResult(true, (int)gold * multiplier, (int)gems * multiplier);
        }

        public static float GetGoldReward(LevelProperties properties, ObjectiveType objective, bool isReplay)
        {
            switch (objective)
            {
                case ObjectiveType.Main:
                    return isReplay ? properties.mainObjectiveRepeatRewardGold : properties.mainObjectiveRewardGold;
                case ObjectiveType.BonusFirst:
                    return isReplay ? properties.firstObjectiveRepeatRewardGold : properties.firstObjectiveRewardGold;
                case ObjectiveType.BonusSecond:
                    return isReplay ? properties.secondaryObjectiveRepeatRewardGold : properties.secondaryObjectiveRewardGold;
                default:
                    return 0f;
            }
        }

        public static float GetGemsReward(LevelProperties properties, ObjectiveType objective, bool isReplay)
        {
            switch (objective)
            {
                case ObjectiveType.Main:
                    return isReplay ? properties.mainObjectiveRepeatRewardGems : properties.mainObjectiveRewardGems;
                case ObjectiveType.BonusFirst:
                    return isReplay ? properties.firstObjectiveRepeatRewardGems : properties.firstObjectiveRewardGems;
                case ObjectiveType.BonusSecond:
                    return isReplay ? properties.secondaryObjectiveRepeatRewardGems : properties.secondaryObjectiveRewardGems;
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Pays the rewards into the wallet, keeps the objectives' results on the level, marks it
        /// completed and unlocks the story level that follows it. A failed mission changes nothing.
        /// </summary>
        public void Apply(Wallet wallet, LevelItem level, List<LevelItem> levels)
        {
            if (!_isWon)
            {
                return;
            }
            if (_gold != 0)
            {
                wallet.Gold += _gold;
            }
            if (_gems != 0)
            {
                wallet.Gems += _gems;
            }
            level.ApplyNewObjectiveStatuses();
            level.Status = LevelStatus.Completed;
            LevelItem next = FindNextStoryLevel(level, levels);
            if (next != null && next.Status == LevelStatus.Locked)
            {
                next.Status = LevelStatus.Unlocked;
            }
        }

        /// <summary>
        /// The story level that comes after the level, by order: story levels are those the map
        /// names by chapter and number, such as "2.3".
        /// </summary>
        private static LevelItem FindNextStoryLevel(LevelItem level, List<LevelItem> levels)
        {
            if (!IsStoryLevel(level))
            {
                return null;
            }
            LevelItem next = null;
            foreach (LevelItem item in levels)
            {
                if (IsStoryLevel(item) && item.Order > level.Order && (next == null || item.Order < next.Order))
                {
                    next = item;
                }
            }
            return next;
        }

        private static bool IsStoryLevel(LevelItem level)
        {
            return level.Name.Contains(".");
        }
    }
}
