using System;
using CytaVan.Core;
using CytaVan.Plugins;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Domain;
using Mivezo.Domain.Game.Mission;
using Mivezo.Domain.Game.UI;
using Mivezo.Game.Mission;
using Mivezo.Scene;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// The screens of a mission being played: the HUD, the pause panel of the level's kind
    /// (survival, tutorial or campaign), and the panel of its end (won, failed, or the survival
    /// run's results). A pause stops the game's time until it is resumed; the map leaves the
    /// mission, after the confirm popup when one is registered.
    /// </summary>
    public class InGameController : UIController<InGameView>
    {
        [SerializeField]
        private GameObject _campaignPause;

        [SerializeField]
        private GameObject _survivalPause;

        [SerializeField]
        private GameObject _tutorialPause;

        [SerializeField]
        private MissionCompleteView _missionComplete;

        [SerializeField]
        private PanelMissionFailedView _missionFailed;

        [SerializeField]
        private GameObject _survivalResult;

        [SerializeField]
        private EnemyAvatarInfoController _netPlayerAvatarInfo;

        private MissionExecutor _executor;
        private GameObject _pausePanel;

        public EnemyAvatarInfoController NetPlayerAvatarInfo
        {
            get { return _netPlayerAvatarInfo; }
        }

        public bool IsPaused
        {
            get { return _pausePanel != null; }
        }

        protected override void OnStart()
        {
            base.OnStart();
            _executor = FindObjectOfType<MissionExecutor>();
            if (_executor != null)
            {
                _executor.OnMissionFinishedEvent += OnMissionFinished;
            }
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();
            if (_executor != null)
            {
                _executor.OnMissionFinishedEvent -= OnMissionFinished;
            }
        }

        protected override void _OnEnable()
        {
            View.OnPauseEvent += Pause;
            View.OnResumeEvent += Resume;
            View.OnMapEvent += OnMap;
            MivezoSceneController.OnBackEvent += OnBack;
        }

        protected override void _OnDisable()
        {
            // The static back event first: when the scene is torn down the view may be gone already.
            MivezoSceneController.OnBackEvent -= OnBack;
            if (View == null)
            {
                return;
            }
            View.OnPauseEvent -= Pause;
            View.OnResumeEvent -= Resume;
            View.OnMapEvent -= OnMap;
        }

        /// <summary>
        /// Stops the game's time and shows the pause panel; only a mission being played pauses.
        /// </summary>
        public void Pause()
        {
            if (IsPaused || MonoSingleton<GameController>.Instance.Model.State != GameState.Play)
            {
                return;
            }
            _pausePanel = ChoosePausePanel();
            Time.timeScale = 0f;
            View.ShowHud(false);
            if (_pausePanel != null)
            {
                _pausePanel.SetActive(true);
            }
        }

        public void Resume()
        {
            if (!IsPaused)
            {
                return;
            }
            _pausePanel.SetActive(false);
            _pausePanel = null;
            View.ShowHud(true);
            Time.timeScale = 1f;
        }

        private GameObject ChoosePausePanel()
        {
            if (_survivalPause != null && _executor != null && _executor.IsSurvival)
            {
                return _survivalPause;
            }
            return _tutorialPause ?? _campaignPause;
        }

        private void OnBack()
        {
            if (IsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }

        private void OnMissionFinished(MissionResult result)
        {
            GameState state = MonoSingleton<GameController>.Instance.Model.State;
            View.ShowHud(false);
            if (state == GameState.Won && _missionComplete != null)
            {
                _missionComplete.gameObject.SetActive(true);
                _missionComplete.ShowResult(result);
            }
            else if (state == GameState.Failed && _missionFailed != null)
            {
                // The game stands still behind the failed panel, whose checks run on unscaled time.
                Time.timeScale = 0f;
                _missionFailed.gameObject.SetActive(true);
            }
            else if (state == GameState.Survival && _survivalResult != null)
            {
                Time.timeScale = 0f;
                _survivalResult.SetActive(true);
            }
        }

        /// <summary>
        /// After a respawn the failed panel goes and the mission goes on.
        /// </summary>
        public void OnRespawn()
        {
            if (_missionFailed != null)
            {
                _missionFailed.gameObject.SetActive(false);
            }
            View.ShowHud(true);
            Time.timeScale = 1f;
        }

        private void OnMap()
        {
            ReportExit();
            Confirm(() => SceneLoader.LoadFromPrev<MapSceneController>(true));
        }

        /// <summary>
        /// Leaving a level completed is an exit; leaving one not completed leaves it uncomplete.
        /// </summary>
        private static void ReportExit()
        {
            LevelItem level = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
            if (level != null && level.Status == LevelStatus.Completed)
            {
                DonDestroyMonoSingleton<AnalyticsManager>.Instance.ExitFromLevel();
            }
            else
            {
                DonDestroyMonoSingleton<AnalyticsManager>.Instance.LevelUncomplete();
            }
        }

        /// <summary>
        /// Leaves the mission once the confirm popup is accepted, or at once without one; the
        /// game's time runs again for the scene that comes.
        /// </summary>
        private static void Confirm(Action leave)
        {
            Action go = () =>
            {
                Time.timeScale = 1f;
                leave();
            };
            PopupConfirmView popup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
            if (popup != null)
            {
                popup.Show(string.Empty, go, null, true, true);
            }
            else
            {
                go();
            }
        }
    }
}
