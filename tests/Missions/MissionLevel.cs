using System;
using System.IO;
using System.Linq;
using CytaVan.Scene;
using Mivezo.App;
using Mivezo.Game.Mission;
using Mivezo.Scene;
using Mivezo.UI.Game;
using UnityEngine;

namespace Tests.Missions
{
    /// <summary>
    /// A level's scene as the engine loads it: the scene controller and camera the host makes, and
    /// what a level's scene holds: the game controller, the mission's statistics and executor, the
    /// in-game screens (HUD, pause panels, end panels). The test adds the level's own objects.
    /// </summary>
    internal class MissionLevel
    {
        public GameController Game;
        public MissionExecutor Executor;
        public InGameController InGame;
        public GameObject Hud;
        public GameObject CampaignPause;
        public GameObject SurvivalPause;
        public MissionCompleteView Complete;
        public TextMesh CompleteGold;
        public TextMesh CompleteGems;
        public PanelMissionFailedView Failed;
        public GameObject SurvivalResult;

        public readonly System.Collections.Generic.List<string> LoadedScenes = new System.Collections.Generic.List<string>();

        public static string DataFolder { get; private set; }

        /// <summary>
        /// Starts the app on a fresh data folder (its model loaded, the mission chosen) and loads the
        /// level's scene through the scene loader; fill adds the level's own objects to the scene.
        /// </summary>
        public static MissionLevel Load<T>(Action<MissionLevel> fill, Action atStart = null) where T : MivezoSceneController
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "missions-level-" + Guid.NewGuid().ToString("N"));
            return Load<T>(DataFolder, fill, atStart);
        }

        /// <summary>
        /// atStart runs on the fresh engine, before the app starts.
        /// </summary>
        public static MissionLevel Load<T>(string dataFolder, Action<MissionLevel> fill, Action atStart = null) where T : MivezoSceneController
        {
            return Load<T>(dataFolder, fill, atStart, null);
        }

        /// <summary>
        /// A level whose scene controller holds fields of its own: the scene sets them (setup) before
        /// the controller wakes, as the engine loads a scene.
        /// </summary>
        public static MissionLevel LoadScripted<T>(Action<MissionLevel, T> setup) where T : MivezoSceneController
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "missions-level-" + Guid.NewGuid().ToString("N"));
            return Load<T>(DataFolder, null, null, (level, name) =>
            {
                GameObject camera = new GameObject("Main Camera");
                camera.tag = "MainCamera";
                camera.AddComponent<Camera>();
                GameObject holder = new GameObject(typeof(T).Name);
                holder.SetActive(false);
                T controller = holder.AddComponent<T>();
                setup(level, controller);
                holder.SetActive(true);
            });
        }

        private static MissionLevel Load<T>(string dataFolder, Action<MissionLevel> fill, Action atStart, Action<MissionLevel, string> scene) where T : MivezoSceneController
        {
            MissionLevel level = new MissionLevel();
            string sceneName = SceneLoader.GetSceneName(typeof(T));
            EngineHost.Start(Program.FindResources(), dataFolder, name =>
            {
                level.LoadedScenes.Add(name);
                if (name != sceneName || scene == null)
                {
                    Program.FillScene(name);
                }
                if (name == sceneName)
                {
                    level.Fill();
                    if (fill != null)
                    {
                        fill(level);
                    }
                    if (scene != null)
                    {
                        scene(level, name);
                    }
                }
            });
            // The app as it runs on a device: its model loaded and its player signed in to the
            // game service before a mission is chosen.
            EngineHost.SetPlatform(RuntimePlatform.Android);
            if (atStart != null)
            {
                atStart();
            }
            AppController.Instance.Load();
            CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.ToString();
            EngineHost.RunFrames(2, 0.1f);
            AppController.Instance.Model.MissionSetting.Mission = typeof(T);
            SceneLoader.LoadScene(typeof(T), false);
            return level;
        }

        public void Frames(int count, float deltaTime = 0.1f)
        {
            EngineHost.RunFrames(count, deltaTime);
        }

        private void Fill()
        {
            Game = new GameObject("GameController").AddComponent<GameController>();
            new GameObject("MissionStatistics").AddComponent<MissionStatisticsController>();
            Executor = new GameObject("MissionExecutor").AddComponent<MissionExecutor>();

            GameObject ui = new GameObject("InGameUI");
            ui.SetActive(false);
            InGameView view = ui.AddComponent<InGameView>();
            InGame = ui.AddComponent<InGameController>();
            Hud = Child(ui, "Hud", true);
            CampaignPause = Child(ui, "CampaignPause", false);
            SurvivalPause = Child(ui, "SurvivalPause", false);

            GameObject complete = Child(ui, "MissionComplete", false);
            Complete = complete.AddComponent<MissionCompleteView>();
            GameObject rewards = Child(complete, "Rewards", true);
            CompleteGold = Child(rewards, "Gold", true).AddComponent<TextMesh>();
            CompleteGems = Child(rewards, "Gems", true).AddComponent<TextMesh>();
            Scene.Set(Complete, "_rewards", new MissionRewards { _parent = rewards, _coins = CompleteGold, _gems = CompleteGems });

            Failed = FailedPanel(ui);
            SurvivalResult = Child(ui, "SurvivalResult", false);

            Scene.Set(view, "_hud", Hud);
            Scene.Set(InGame, "_campaignPause", CampaignPause);
            Scene.Set(InGame, "_survivalPause", SurvivalPause);
            Scene.Set(InGame, "_missionComplete", Complete);
            Scene.Set(InGame, "_missionFailed", Failed);
            Scene.Set(InGame, "_survivalResult", SurvivalResult);
            ui.SetActive(true);
        }

        private static PanelMissionFailedView FailedPanel(GameObject ui)
        {
            GameObject panel = Child(ui, "MissionFailed", false);
            PanelMissionFailedView view = panel.AddComponent<PanelMissionFailedView>();
            panel.AddComponent<MissionFailedController>();
            GameObject button = Child(panel, "RespawnButton", true);
            tk2dButton respawn = button.AddComponent<tk2dButton>();
            button.AddComponent<BoxCollider>();
            respawn.targetObject = panel;
            respawn.messageName = "OnBtnRespawnClick";
            Scene.Set(view, "_slicedSprites", new[] { Child(button, "Back", true).AddComponent<tk2dSlicedSprite>() });
            Scene.Set(view, "_btnIcon", Child(button, "Icon", true).AddComponent<tk2dSprite>());
            Scene.Set(view, "_respawnBtn", respawn);
            Scene.Set(view, "respawnCounter", Child(button, "Counter", true).AddComponent<TextMesh>());
            Scene.Set(view, "_dotLbl", Child(button, "Dots", true).AddComponent<TextMesh>());
            Scene.Set(view, "_warningMessage", Child(panel, "Warning", false));
            Scene.Set(view, "_freeRespawn", Child(panel, "FreeRespawn", true));
            return view;
        }

        public static GameObject Child(GameObject parent, string name, bool active)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            child.SetActive(active);
            return child;
        }

        /// <summary>
        /// Clicks a button of the in-game screens, as its tk2d button sends its message to the view.
        /// </summary>
        public void Click(string message)
        {
            InGame.gameObject.SendMessage(message);
        }
    }
}
