/*
 * Checks the rules of mission objectives in ScorchedSparks_1_2: counting slug use, loadout checks
 * at the start, objectives that wait on earlier ones, and how the main objective decides a win or
 * a failure. Objective builds any objective class from its full type name, inactive, with its kind
 * and active flag set. Status reads the level item's new status for a kind. Tests set objective
 * fields before activation, run frames, then flip Completed or Active and read the resulting
 * states and statuses.
 */
using System.Collections.Generic;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain;
using Mivezo.Domain.Game.Mission;
using Mivezo.Domain.Game.UI;
using Mivezo.Game.Mission;
using Mivezo.Scene.Game;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    [Collection("Engine")]
    public class MissionRulesTests
    {
        /// <summary>
        /// The object stays inactive so the caller can set type-specific fields before the
        /// objective wakes.
        /// </summary>
        private static ObjectiveTarget Objective(string type, ObjectiveType kind, bool isActive)
        {
            ObjectiveTarget objective = (ObjectiveTarget)MissionWorld.Inactive(type, kind + "Objective");
            Scene.Set(objective, "_type", kind);
            Scene.Set(objective, "_isActive", isActive);
            return objective;
        }

        private static int Status(ObjectiveType kind)
        {
            return LevelItem.GetNewObjectiveStatus((int)kind);
        }

        [Fact]
        public void SlugObjectives_CountOnlyTheirSlugsShotsWhileActive_AndFailWhenTheSlugIsNotTaken()
        {
            ObjectiveTarget use = null;
            MissionLevel level = MissionLevel.Load<ScorchedSparks_1_2>(l =>
            {
                // Use Infurnus twice. The objective starts inactive, so shots fired before
                // activation are not counted.
                use = Objective("Mivezo.Game.Mission.TakeSlugOnMission", ObjectiveType.BonusFirst, false);
                Scene.Set(use, "_slugType", SlugType.Infurnus);
                Scene.Set(use, "_needToUse", true);
                Scene.Set(use, "_countOfUse", 2);
                use.gameObject.SetActive(true);
                // Take Geoshard, a slug not taken on this mission, so this objective has failed
                // after two frames.
                ObjectiveTarget take = Objective("Mivezo.Game.Mission.TakeSlugOnMission", ObjectiveType.BonusSecond, true);
                Scene.Set(take, "_slugType", SlugType.Geoshard);
                take.gameObject.SetActive(true);
            });
            level.Frames(2);
            MissionStatisticsController statistics = MonoSingleton<MissionStatisticsController>.Instance;
            Assert.Equal((int)LevelItemObjectiveState.Failed, Status(ObjectiveType.BonusSecond));

            // Of these three shots only the last Infurnus counts. The first comes before
            // activation and Flopper is another slug, so one use of two is done.
            statistics.OnEliFire(SlugType.Infurnus);
            use.Active = true;
            statistics.OnEliFire(SlugType.Flopper);
            statistics.OnEliFire(SlugType.Infurnus);
            Assert.False(use.Completed);

            // The second counted Infurnus completes the objective and sets BonusFirst's status to
            // Complete.
            statistics.OnEliFire(SlugType.Infurnus);
            Assert.True(use.Completed);
            Assert.Equal((int)LevelItemObjectiveState.Complete, Status(ObjectiveType.BonusFirst));
            // EliFiresAll keeps every shot in order, counted or not.
            Assert.Equal(new List<SlugType> { SlugType.Infurnus, SlugType.Flopper, SlugType.Infurnus, SlugType.Infurnus }, statistics.EliFiresAll);
        }

        [Fact]
        public void LoadoutObjectives_AreDoneOrFailedAtTheStart_ByWhatThePlayerTook()
        {
            MissionLevel.Load<ScorchedSparks_1_2>(l =>
            {
                AppModel model = AppController.Instance.Model;
                // Pronto is chosen as the assistant before the objectives wake.
                model.MissionSetting.Assistant = model.ShopModel.GetAssistant(AllyType.Pronto);
                ObjectiveTarget pronto = Objective("Mivezo.Game.Mission.TakeAssistantOnMission", ObjectiveType.BonusFirst, true);
                Scene.Set(pronto, "_assistantTyep", AllyType.Pronto);
                ObjectiveTarget infurnus = Objective("Mivezo.Game.Mission.TakeSlugOnMission", ObjectiveType.BonusSecond, true);
                Scene.Set(infurnus, "_slugType", SlugType.Infurnus);
                ObjectiveTarget trixie = Objective("Mivezo.Game.Mission.TakeAssistantOnMission", ObjectiveType.Auxiliary, true);
                Scene.Set(trixie, "_assistantTyep", AllyType.Trixie);
                pronto.gameObject.SetActive(true);
                infurnus.gameObject.SetActive(true);
                trixie.gameObject.SetActive(true);
            }).Frames(1);
            Assert.Equal((int)LevelItemObjectiveState.Complete, Status(ObjectiveType.BonusFirst));
            Assert.Equal((int)LevelItemObjectiveState.Complete, Status(ObjectiveType.BonusSecond));
            Assert.Equal((int)LevelItemObjectiveState.Failed, Status(ObjectiveType.Auxiliary));
        }

        [Fact]
        public void AnObjective_ComesWhenItsPreviousOnesAreDone_AndOnceDoneShowsWhatItLinks()
        {
            ObjectiveTarget first = null;
            ObjectiveTarget second = null;
            ObjectiveTarget last = null;
            GameObject bridge = null;
            MissionLevel level = MissionLevel.Load<ScorchedSparks_1_2>(l =>
            {
                bridge = MissionWorld.Object("Bridge");
                bridge.SetActive(false);
                first = Objective("Mivezo.Game.Mission.ObjectiveTarget", ObjectiveType.Auxiliary, true);
                second = Objective("Mivezo.Game.Mission.ObjectiveTarget", ObjectiveType.Auxiliary, true);
                last = Objective("Mivezo.Game.Mission.ObjectiveTarget", ObjectiveType.Main, false);
                // last waits for both first and second, and first, once done, enables the inactive
                // bridge.
                Scene.Set(last, "_prevObjectives", new List<ObjectiveTarget> { first, second });
                Scene.Set(first, "_doAfterComplite", DoAfter.Enable);
                Scene.Set(first, "_someObject", bridge);
                first.gameObject.SetActive(true);
                second.gameObject.SetActive(true);
                last.gameObject.SetActive(true);
            });
            int completions = 0;
            // Counts how many times first reports completion.
            first.OnObjectiveCompleteEvent += () => completions++;
            level.Frames(2);

            // Completing first turns on the bridge and deactivates first, but last still waits for
            // second.
            first.Completed = true;
            Assert.True(bridge.activeSelf);
            Assert.False(first.Active);
            Assert.False(last.Active);

            second.Completed = true;
            // With both done, last becomes active. The game stays in Play because last itself is
            // not done.
            Assert.True(last.Active);
            Assert.Equal(GameState.Play, level.Game.Model.State);

            // A second completion counts as a failure and is not told again.
            first.Completed = true;
            // The event fired only once, and the Auxiliary kind's status is now Failed.
            Assert.Equal(1, completions);
            Assert.Equal((int)LevelItemObjectiveState.Failed, Status(ObjectiveType.Auxiliary));
        }

        [Fact]
        public void TheMainObjective_FailingFailsTheMission_AndACutScenePlayingHoldsTheWin()
        {
            ObjectiveTarget main = null;
            MissionLevel level = MissionLevel.Load<ScorchedSparks_1_2>(l =>
            {
                main = Objective("Mivezo.Game.Mission.ObjectiveTarget", ObjectiveType.Main, true);
                main.gameObject.SetActive(true);
            });
            level.Frames(2);
            // While a cut scene plays, completing the main objective leaves the state at CutScene.
            // The win comes one frame after the cut scene ends.
            level.Game.PlayCutScene(true);
            main.Completed = true;
            level.Frames(3);
            Assert.Equal(GameState.CutScene, level.Game.Model.State);
            level.Game.PlayCutScene(false);
            level.Frames(1);
            Assert.Equal(GameState.Won, level.Game.Model.State);

            // A fresh load starts a second mission on a new data folder.
            level = MissionLevel.Load<ScorchedSparks_1_2>(l =>
            {
                main = Objective("Mivezo.Game.Mission.ObjectiveTarget", ObjectiveType.Main, true);
                main.gameObject.SetActive(true);
            });
            level.Frames(2);
            // Setting the main objective back to not completed fails the mission and shows the
            // failed panel.
            main.Completed = false;
            level.Frames(1);
            Assert.Equal(GameState.Failed, level.Game.Model.State);
            Assert.True(level.Failed.gameObject.activeSelf);
        }
    }
}
