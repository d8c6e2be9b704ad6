/*
 * Runs whole missions through the engine host and checks the game flow end to end: winning by
 * beating waves, failing and respawning, pausing and quitting to the map, survival scoring, the
 * tutorial not restarting, a defence level's loss and a level that blocks attacks. Each test loads
 * a level scene through MissionLevel.Load, adds objects in its callback and advances frames. It
 * then asserts on the game state, the wallet, level items, player prefs, statistics, and the
 * achievements and scores sent to the platform. Enemies born from the wave controllers built here
 * are gathered in _enemies so tests can kill them in turn.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain;
using Mivezo.Domain.Game.Mission;
using Mivezo.Domain.Game.UI;
using Mivezo.Game;
using Mivezo.Game.Mission;
using Mivezo.Game.Units;
using Mivezo.Game.Wave;
using Mivezo.Scene.Game;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    [Collection("Engine")]
    public class MissionJobTests
    {
        /// <summary>
        /// Filled by the OnUnitBornEvent of the wave controllers built here. xUnit makes a new
        /// test-class instance for each test, so the list starts empty every time.
        /// </summary>
        private readonly List<UnitController> _enemies = new List<UnitController>();

        /// <summary>
        /// Builds one wave of the given unit prefabs. The born event is hooked before activation,
        /// so units born as soon as the controller wakes are recorded too.
        /// </summary>
        private WaveController Waves(params GameObject[] units)
        {
            WaveController waves = MissionWorld.Inactive<WaveController>("Waves");
            Scene.Set(waves, "_waves", new[] { new WaveSettings { units = units } });
            waves.OnUnitBornEvent += _enemies.Add;
            waves.gameObject.SetActive(true);
            return waves;
        }

        /// <summary>
        /// Makes an inactive objective of type T with its type and active flag set. Callers set any
        /// other fields and then activate it.
        /// </summary>
        private static T Objective<T>(ObjectiveType type, bool isActive) where T : ObjectiveTarget
        {
            T objective = MissionWorld.Inactive<T>(type + "Objective");
            Scene.Set(objective, "_type", type);
            Scene.Set(objective, "_isActive", isActive);
            return objective;
        }

        // Eli as his prefab holds him: his path finder, his view of the enemies, his shot point.
        private static Mivezo.Game.Units.Ally.EliController Eli()
        {
            return CombatScene.Unit<Mivezo.Game.Units.Ally.EliController>("Eli", Vector3.zero, "AllyLayer", e =>
            {
                e.gameObject.tag = "Player";
                e.gameObject.AddComponent<Mivezo.Game.Units.UnitPathFinder>();
                MissionLevel.Child(e.gameObject, "ViewArea", true).AddComponent<Mivezo.Game.Units.AreaTrigger.ViewAreaTrigger>();
                Scene.Set(e, "_shotPoint", MissionLevel.Child(e.gameObject, "ShotPoint", true).transform);
            });
        }

        [Fact]
        public void ALevel_IsWonWhenItsWavesAreBeaten_AndItsRewardsGoToTheWalletAndTheLevels()
        {
            ObjectiveTarget target = null;
            MissionLevel level = MissionLevel.Load<QuietLawn_2_3>(l =>
            {
                // The main objective is one wave of two Bandits. The first bonus auto-completes
                // when the player enters its trigger.
                GameObject enemy = TestEnemy.Prefab("Bandit");
                WaveObjectiveTarget main = Objective<WaveObjectiveTarget>(ObjectiveType.Main, true);
                Scene.Set(main, "_waveControllers", new Spawner[] { Waves(enemy, enemy) });
                main.gameObject.SetActive(true);
                target = Objective<ObjectiveTarget>(ObjectiveType.BonusFirst, true);
                Scene.Set(target, "_isAutoComplete", true);
                target.gameObject.SetActive(true);
            });
            AppModel model = AppController.Instance.Model;
            // By now the level's achievement has been reported and both Bandits are born.
            level.Frames(15);
            Assert.Contains("ACHIEVEMENT_ID_QUIET_LAWN_2_3", PlayGamesHost.Achievements.Keys);
            Assert.Equal(2, _enemies.Count);

            // A collider tagged Player on the player layer entering the bonus trigger completes
            // it, because the bonus is set to auto-complete.
            target.gameObject.SendMessage("OnTriggerEnter", MissionWorld.Collider("Player", "PlayerLayer"));
            ((TestEnemy)_enemies[0]).Kill();
            level.Frames(5);
            Assert.Equal(GameState.Play, level.Game.Model.State);

            ((TestEnemy)_enemies[1]).Kill();
            level.Frames(5);
            Assert.Equal(GameState.Won, level.Game.Model.State);
            // The main objective's 200 gold and 1 gem, and the first bonus's 50 gold.
            Assert.Equal(500 + 250, model.Wallet.Gold);
            // The wallet is expected to start at 500 gold and 5 gems, so gold ends at 500 + 200 +
            // 50 = 750 and gems at 5 + 1 = 6.
            Assert.Equal(5 + 1, model.Wallet.Gems);
            Assert.True(level.Complete.gameObject.activeSelf);
            // The complete panel shows only the gold won in this mission, not the wallet total.
            Assert.Equal("+250", level.CompleteGold.text);
            LevelItem played = model.GetLevelItem(typeof(QuietLawn_2_3));
            Assert.Equal(LevelStatus.Completed, played.Status);
            // Both objectives played here are marked Success in the level item, and the next
            // level, 2_4, is unlocked.
            Assert.Equal((int)LevelObjectiveStatus.Success, played.GetObjectiveStatus(0));
            Assert.Equal((int)LevelObjectiveStatus.Success, played.GetObjectiveStatus(1));
            Assert.Equal(LevelStatus.Unlocked, model.GetLevelItem(typeof(QuietLawn_2_4)).Status);
            Assert.Equal(1, PlayerPrefs.GetInt("QuietLawn_2_3"));
            Assert.Equal(2, MissionStatistics().KilledEnemyCount);

            // What was won is kept: a new launch reads it back.
            EngineHost.Quit();
            Assert.Equal(750, AppModel.Load().Wallet.Gold);
        }

        /// <summary>
        /// Reads the model of the statistics singleton that MissionLevel adds to every level scene.
        /// </summary>
        private static MissionStatistics MissionStatistics()
        {
            return CytaVan.Core.MonoSingleton<MissionStatisticsController>.Instance.Model;
        }
    
        [Fact]
        public void WhenThePlayerDies_TheMissionFails_AndTheFailedPanelOffersARespawnForAnAd()
        {
            // A local web server answers with the UTF-8 bytes of "ok" and is disposed at the end
            // of the test.
            using (LocalWebServer internet = new LocalWebServer(System.Text.Encoding.UTF8.GetBytes("ok")))
            {
                // atStart points the engine's web host at that server and touches the internet
                // check and the ads manager, so both are created before the app loads.
                MissionLevel level = MissionLevel.Load<QuietLawn_2_4>(null, () =>
                {
                    EngineHost.SetWebServer("127.0.0.1", internet.Port);
                    CytaVan.Utils.CheckInternetService.Instance.ToString();
                    CytaVan.Core.Ads.AdsManager.Instance.ToString();
                });
                level.Frames(5);
                int gold = AppController.Instance.Model.Wallet.Gold;

                // Setting Eli's health to 0 is enough for the game to notice his death within two
                // frames.
                level.Game.Model.Eli.Health = 0f;
                level.Frames(2);
                Assert.Equal(GameState.Failed, level.Game.Model.State);
                // Failing stops game time, hides the HUD and shows the failed panel. No gold is
                // paid and the level stays locked.
                Assert.Equal(0f, Time.timeScale);
                Assert.True(level.Failed.gameObject.activeSelf);
                Assert.False(level.Hud.activeSelf);
                Assert.Equal(gold, AppController.Instance.Model.Wallet.Gold);
                Assert.Equal(LevelStatus.Locked, AppController.Instance.Model.GetLevelItem(typeof(QuietLawn_2_4)).Status);
                tk2dButton respawn = level.Failed.GetComponentInChildren<tk2dButton>();
                // The respawn button is clickable, and its counter shows 3 respawns left.
                Assert.True(respawn.GetComponent<BoxCollider>().enabled);
                Assert.Equal("3", level.Failed.transform.Find("RespawnButton/Counter").GetComponent<TextMesh>().text);

                // SimulateClick sends OnBtnRespawnClick to the panel, as MissionLevel wires it.
                // Within three frames play resumes with full health and normal time.
                respawn.SimulateClick();
                level.Frames(3);
                Assert.Equal(GameState.Play, level.Game.Model.State);
                Assert.Equal(level.Game.Model.Eli.MaxHealth, level.Game.Model.Eli.Health);
                Assert.False(level.Failed.gameObject.activeSelf);
                Assert.True(level.Hud.activeSelf);
                Assert.Equal(1f, Time.timeScale);

                // Dying again shows the panel with the counter down to 2, one respawn having been
                // used.
                level.Game.Model.Eli.Health = 0f;
                level.Frames(2);
                Assert.True(level.Failed.gameObject.activeSelf);
                Assert.Equal("2", level.Failed.transform.Find("RespawnButton/Counter").GetComponent<TextMesh>().text);
            }
        }
    
        [Fact]
        public void AMission_PausesAndResumes_AndQuitsFromThePauseBackToTheMap()
        {
            MissionLevel level = MissionLevel.Load<ScorchedSparks_1_2>(null);
            level.Frames(10);
            float played = MissionStatistics().Time;

            // Sends the HUD's pause message to the in-game controller, which shows the campaign
            // pause panel and hides the HUD.
            level.Click("OnBtnPauseClick");
            Assert.True(level.InGame.IsPaused);
            Assert.True(level.CampaignPause.activeSelf);
            Assert.False(level.Hud.activeSelf);
            level.Frames(10);
            Assert.Equal(played, MissionStatistics().Time);

            level.Click("OnBtnResumeClick");
            level.Frames(10);
            Assert.False(level.CampaignPause.activeSelf);
            Assert.True(level.Hud.activeSelf);
            Assert.True(MissionStatistics().Time > played);

            // The back key pauses as well.
            EngineHost.PressKey(KeyCode.Escape);
            // Escape is held for one frame and released for one, and the pause panel is open
            // afterwards.
            level.Frames(1);
            EngineHost.ReleaseKey(KeyCode.Escape);
            level.Frames(1);
            Assert.True(level.CampaignPause.activeSelf);

            level.Click("OnBtnMapClick");
            // Going to the map loads the loading scene and then the map scene after the level's
            // own scene. Time scale is reset to 1 even though the game was paused.
            level.Frames(3);
            Assert.Equal(new[] { "1_2_ScorchedSparks", "BaseLoadingScene", "MapScene" }, level.LoadedScenes);
            Assert.Equal(1f, Time.timeScale);
        }
    
        [Fact]
        public void Survival_WavesComeOneAfterAnother_TheStatisticsCountThem_AndTheEndShowsThem()
        {
            TextMesh score = null;
            TextMesh time = null;
            TextMesh killed = null;
            GameObject results = null;
            MissionLevel level = MissionLevel.Load<EastSurvival_1>(l =>
            {
                // Two survival waves are configured: a Scout, then a Brute.
                SurvivalWaveController waves = MissionWorld.Inactive<SurvivalWaveController>("SurvivalWaves");
                Scene.Set(waves, "_survivalWaves", new[]
                {
                    new WaveSettings { units = new[] { TestEnemy.Prefab("Scout") } },
                    new WaveSettings { units = new[] { TestEnemy.Prefab("Brute") } }
                });
                waves.OnUnitBornEvent += _enemies.Add;
                waves.gameObject.SetActive(true);

                // The survival screen: its controller is there from the start, its view shows at the end.
                GameObject screen = new GameObject("SurvivalScreen");
                screen.SetActive(false);
                // Results and its share buttons start inactive, so the results view stays hidden
                // until the end.
                results = MissionLevel.Child(screen, "Results", false);
                SurvivalView view = results.AddComponent<SurvivalView>();
                Scene.Set(view, "_shareVideoBtns", MissionLevel.Child(results, "ShareVideo", false));
                Scene.Set(view, "_sharePhotoBtn", MissionLevel.Child(results, "SharePhoto", false));
                SurvivalSingleResult single = results.AddComponent<SurvivalSingleResult>();
                score = Label(results, "Score");
                time = Label(results, "Time");
                killed = Label(results, "Killed");
                Scene.Set(single, "_score", score);
                Scene.Set(single, "_time", time);
                Scene.Set(single, "_killedEnemies", killed);
                Scene.Set(single, "_previousBestScore", Label(results, "Best"));
                screen.AddComponent<SurvivalController>();
                screen.SetActive(true);
                // Points the in-game controller's survival result at this results object instead
                // of the one MissionLevel made.
                Scene.Set(l.InGame, "_survivalResult", results);
            });
            level.Frames(2);
            int[] sizes = new int[3];
            int before = 0;
            // Three rounds. Each one records how many enemies were born since the last round,
            // kills every living one, then runs 10 frames for the next wave.
            for (int wave = 0; wave < sizes.Length; wave++)
            {
                sizes[wave] = _enemies.Count - before;
                before = _enemies.Count;
                foreach (TestEnemy enemy in _enemies.OfType<TestEnemy>().Where(e => !e.Model.IsDead()))
                {
                    enemy.Kill();
                }
                level.Frames(10);
            }
            // One Scout, one Brute, then two enemies in the third round: 4 kills over 3 counted
            // waves.
            Assert.Equal(new[] { 1, 1, 2 }, sizes);
            Assert.Equal(3, MissionStatistics().WaveCount);
            Assert.Equal(4, MissionStatistics().KilledEnemyCount);

            // Eli dying in survival ends in the Survival state rather than Failed.
            level.Game.Model.Eli.Health = 0f;
            level.Frames(3);
            Assert.Equal(GameState.Survival, level.Game.Model.State);
            float played = MissionStatistics().Time;
            // Ten more frames of 0.5 s leave the played time fixed, so the results read a stable
            // value.
            level.Frames(10, 0.5f);
            Assert.Equal(played, MissionStatistics().Time);
            Assert.True(results.activeSelf);
            Assert.Equal("4", killed.text);
            // The score is whole seconds played, plus 1, plus 3 for each kill after the first.
            // With 20.6 s and 4 kills that is 20 + 1 + 3 * 3 = 30, and the same value is posted
            // exactly once to the survival leaderboard.
            int expected = (int)played + 1 + 3 * (4 - 1);
            Assert.Equal(expected.ToString(), score.text);
            Assert.Equal(System.TimeSpan.FromSeconds(played).ToString(@"hh\:mm\:ss"), time.text);
            Assert.Equal(expected, PlayGamesHost.Scores.Single(s => s.leaderboardID == "LEADERBOARD_ID_SURVIVAL_3").value);
        }

        /// <summary>
        /// Adds a named holder under parent, puts a TextMesh on its Text child and returns that
        /// TextMesh.
        /// </summary>
        private static TextMesh Label(GameObject parent, string name)
        {
            GameObject holder = MissionLevel.Child(parent, name, true);
            return MissionLevel.Child(holder, "Text", true).AddComponent<TextMesh>();
        }
    
        [Fact]
        public void TheTutorial_OnceFinished_IsNotStartedAgainAtLaunch()
        {
            ObjectiveTarget exit = null;
            MissionLevel level = MissionLevel.Load<ShaneTutor_0_1>(l =>
            {
                // The only objective added is a main one that completes when the player enters it.
                exit = Objective<ObjectiveTarget>(ObjectiveType.Main, true);
                Scene.Set(exit, "_isAutoComplete", true);
                exit.gameObject.SetActive(true);
            });
            // Loading the tutorial sets LoadBundlesEnable to 1 and reports the tutorial
            // achievement, but stores no player pref under the tutorial's name yet.
            level.Frames(12);
            Assert.Equal(1, PlayerPrefs.GetInt("LoadBundlesEnable"));
            Assert.Contains("ACHIEVEMENT_ID_TUTORIAL", PlayGamesHost.Achievements.Keys);
            Assert.False(CytaVan.Utils.PlayerPrefsSystem.HasKey("ShaneTutor_0_1"));

            exit.gameObject.SendMessage("OnTriggerEnter", MissionWorld.Collider("Player", "PlayerLayer"));
            level.Frames(3);
            Assert.Equal(GameState.Won, level.Game.Model.State);
            EngineHost.Quit();

            List<string> loaded = new List<string>();
            // The second start reuses DataFolder from the load above, so it sees what the finished
            // tutorial saved.
            EngineHost.Start(Program.FindResources(), MissionLevel.DataFolder, name =>
            {
                loaded.Add(name);
                Program.FillScene(name);
            });
            // Launching from the program's first scene and running 60 frames at 30 per second must
            // end in MainScene without passing through the tutorial's scene.
            EngineHost.LoadScene(Program.FirstScene);
            EngineHost.RunFrames(60, 1f / 30f);
            Assert.Equal("MainScene", loaded.Last());
            Assert.DoesNotContain("0_1_ShaneTutor", loaded);
        }
    
        [Fact]
        public void TheDefenceLevel_LostWhenThePlayerObjectIsGone_KillsEliAndFailsTheMission_WithHisBlasterObserved()
        {
            Mivezo.Game.Units.Ally.EliController eli = null;
            GameObject playerObject = null;
            MissionLevel level = MissionLevel.Load<DailyMission_01_Defence_01>(l =>
            {
                eli = Eli();
                playerObject = MissionWorld.Object("PlayerObject");
                // DefenceOfTheObjects gets its player object and respawn point while inactive,
                // before it wakes.
                DefenceOfTheObjects defence = MissionWorld.Inactive<DefenceOfTheObjects>("DefenceOfTheObjects");
                defence.PlayerObject = playerObject.transform;
                defence.PlayerRespawnPoint = MissionWorld.Object("PlayerRespawnPoint").transform;
                defence.gameObject.SetActive(true);
            });
            level.Frames(2);
            Mivezo.Domain.Shops.BlasterItem blaster = AppController.Instance.Model.ShopModel.Blasters[0];
            // A hit from an enemy slug hurts Eli but costs his observed blaster no energy.
            eli.OnDamage(5f, new Attacker(typeof(Mivezo.Game.Units.Enemy.LockController), null, typeof(Mivezo.Game.Units.Slugs.SlugController), SlugType.EnemySlug, DamageType.Direct));
            // 5 damage takes Eli from 100 to 95, while the first shop blaster keeps its full 100
            // energy.
            Assert.Equal(95f, eli.Model.Health);
            Assert.Equal(100f, blaster.Energy);

            // The player object gone, the level script hits Eli with no attacker.
            playerObject.SetActive(false);
            level.Frames(2);
            // Two frames after the object goes inactive, Eli is dead and the failed panel is open.
            Assert.True(eli.Model.IsDead());
            Assert.True(level.Failed.gameObject.activeSelf);
        }

        [Fact]
        public void Level22_FromItsStart_ThePlayerCannotAttack()
        {
            Mivezo.Game.Units.Ally.EliController eli = null;
            // LoadScripted builds QuietLawn_2_2's controller itself, so Eli is made in its setup
            // before that controller wakes.
            MissionLevel level = MissionLevel.LoadScripted<QuietLawn_2_2>((l, scene) => eli = Eli());
            level.Frames(2);
            // Attacking is off from the start, and the level's achievement is reported.
            Assert.False(eli.CanAttack);
            Assert.Contains("ACHIEVEMENT_ID_QUIET_LAWN_2_2", PlayGamesHost.Achievements.Keys);

            // Whatever turns attacking on again, the level takes it back.
            eli.CanAttack = true;
            level.Frames(1);
            Assert.False(eli.CanAttack);
        }
    }
}
