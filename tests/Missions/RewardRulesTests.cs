/*
 * Checks how a finished mission pays and unlocks levels, and what the rewards view shows, over a
 * freshly loaded app model. Each test starts a new engine and loads the app. It then plays a level
 * through Play, which marks the done objectives, builds a MissionResult from the level's
 * configured properties and applies it to the wallet and the levels. The asserted sums fix the
 * configured reward numbers of the levels used.
 */
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Mission;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene.Game;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    /// <summary>
    /// Tests in the Engine collection run one at a time, since they all drive the one engine host
    /// and the app singleton.
    /// </summary>
    [Collection("Engine")]
    public class RewardRulesTests
    {
        /// <summary>
        /// Each call makes a new data folder, so the wallet and level states start as a first
        /// install would; the wallet asserts below rely on that.
        /// </summary>
        private static AppModel Launch()
        {
            MissionWorld.Start();
            AppController.Instance.Load();
            return AppController.Instance.Model;
        }

        private static MissionResult Play(AppModel model, LevelItem level, bool won, int multiplier, params ObjectiveType[] done)
        {
            // The pending objective statuses are static, so they are cleared first; otherwise the
            // objectives from a previous Play would be counted again.
            LevelItem.ClearNewObjectiveStatuses();
            foreach (ObjectiveType objective in done)
            {
                LevelItem.SetNewObjectiveStatus((int)objective, (int)LevelItemObjectiveState.Complete);
            }
            LevelProperties properties = GameConfiguration.Instance.LevelsConfigurationManager.GetLevelProperties(level.SceneName);
            MissionResult result = MissionResult.Create(level, properties, won, multiplier);
            result.Apply(model.Wallet, level, model.Levels);
            return result;
        }

        [Fact]
        public void AWin_PaysEachObjectiveDone_FirstTimeRewardsThenReplayRewards_TimesTheMultiplier()
        {
            AppModel model = Launch();
            LevelItem level = model.GetLevelItem(typeof(QuietLawn_2_5));

            // First time: main 200 gold and 1 gem, second bonus 50 gold and 1 gem, doubled.
            MissionResult first = Play(model, level, true, 2, ObjectiveType.Main, ObjectiveType.BonusSecond);
            // Done objectives are summed, then multiplied: gold (200 + 50) × 2 = 500 and gems (1 +
            // 1) × 2 = 4. The wallet started at 500 gold and 5 gems.
            Assert.Equal(500, first.Gold);
            Assert.Equal(4, first.Gems);
            Assert.Equal(500 + 500, model.Wallet.Gold);
            Assert.Equal(5 + 4, model.Wallet.Gems);

            // Replay: main 50 gold, first bonus 10 gold, and no gems.
            MissionResult replay = Play(model, level, true, 1, ObjectiveType.Main, ObjectiveType.BonusFirst);
            Assert.Equal(60, replay.Gold);
            Assert.Equal(0, replay.Gems);
            // Statuses 1 and 2 both end at success, so a replay adds to the objectives won earlier
            // rather than replacing them.
            Assert.Equal((int)LevelObjectiveStatus.Success, level.GetObjectiveStatus(1));
            Assert.Equal((int)LevelObjectiveStatus.Success, level.GetObjectiveStatus(2));
        }

        [Fact]
        public void AFailure_PaysNothingAndChangesNoLevel()
        {
            AppModel model = Launch();
            LevelItem level = model.GetLevelItem(typeof(QuietLawn_2_4));
            MissionResult result = Play(model, level, false, 1, ObjectiveType.BonusFirst);
            // A loss gives no gold even with an objective marked done, and leaves the starting 500
            // in the wallet. Neither the played level nor the next one moves off locked.
            Assert.Equal(0, result.Gold);
            Assert.Equal(500, model.Wallet.Gold);
            Assert.Equal(LevelStatus.Locked, level.Status);
            Assert.Equal((int)LevelObjectiveStatus.None, level.GetObjectiveStatus(1));
            Assert.Equal(LevelStatus.Locked, model.GetLevelItem(typeof(QuietLawn_2_5)).Status);
        }

        [Fact]
        public void AWin_UnlocksTheNextStoryLevelOnly()
        {
            AppModel model = Launch();
            Play(model, model.GetLevelItem(typeof(QuietLawn_2_5)), true, 1, ObjectiveType.Main);
            Assert.Equal(LevelStatus.Completed, model.GetLevelItem(typeof(QuietLawn_2_5)).Status);
            // Only the next level in story order opens: 3.1 follows 2.5, while 3.3 further on
            // stays locked.
            Assert.Equal(LevelStatus.Unlocked, model.GetLevelItemByLevelName("3.1").Status);
            Assert.Equal(LevelStatus.Locked, model.GetLevelItemByLevelName("3.3").Status);

            // The last story level leads to none: the survival and daily levels are not next.
            Play(model, model.GetLevelItem(typeof(Train_6_3)), true, 1, ObjectiveType.Main);
            Assert.Equal(LevelStatus.Locked, model.Levels.Find(l => l.SceneName == "DailyMission_01_Assault_01").Status);
        }
    
        [Fact]
        public void TheRewardsShown_AreTheLevelsThreeObjectivesSummed_FirstTimeOrReplay()
        {
            RewardsView rewards = null;
            TextMesh coins = null;
            TextMesh gems = null;
            // The view is built inactive so its text fields are set before it runs. With no
            // objectives won yet, it shows the first-time sums.
            MissionLevel.Load<QuietLawn_2_3>(l =>
            {
                rewards = MissionWorld.Inactive<RewardsView>("Rewards");
                coins = MissionLevel.Child(rewards.gameObject, "Coins", true).AddComponent<TextMesh>();
                gems = MissionLevel.Child(rewards.gameObject, "Gems", true).AddComponent<TextMesh>();
                Scene.Set(rewards, "_coins", coins);
                Scene.Set(rewards, "_gems", gems);
                rewards.gameObject.SetActive(true);
            });
            Assert.Equal("300", coins.text);
            Assert.Equal("2", gems.text);

            AppModel model = AppController.Instance.Model;
            LevelItem.ClearNewObjectiveStatuses();
            LevelItem.SetNewObjectiveStatus((int)ObjectiveType.Main, (int)LevelItemObjectiveState.Complete);
            // Once the main objective is applied as won, disabling and enabling the view makes it
            // show the sums again, now the replay rewards with no gems.
            model.GetLevelItem(typeof(QuietLawn_2_3)).ApplyNewObjectiveStatuses();
            rewards.gameObject.SetActive(false);
            rewards.gameObject.SetActive(true);
            Assert.Equal("70", coins.text);
            Assert.Equal("0", gems.text);
        }
    }
}
