/*
 * Survival end-screen view that turns private button handlers into public C# events and reports
 * analytics. OnEnable looks up the GameController and game settings when missing, resets sharing
 * to the photo button, and reports a completed level when the game is in survival state. The
 * main-menu and restart handlers report analytics before raising their event, so the report
 * happens even with no subscriber. The other handlers only raise their event when it has one.
 */
namespace Mivezo.UI.Game
{
    using CytaVan.UI;
    using UnityEngine;
    using System;
    using Mivezo.Domain;
    using Mivezo.Domain.Game.UI;
    using Mivezo.Domain.App.Settings;

    public class SurvivalView : UIView {
        public event Action
            OnSharePhotoEvent,
            OnShareVideoEvent,
            OnMainMenuEvent,
            OnRestartEvent,
            OnNextEvent,
            OnBtnGameServiceEvent,
            OnBtnChallengeEvent;

        [SerializeField]
        private GameObject _shareVideoBtns;

        [SerializeField]
        private GameObject _sharePhotoBtn;

        private GameController _gameController;
        private GameSetting _settings;

        private bool doubleCheckForReplayKit;

        /// <summary>
        /// Exposes the video-share buttons so other code can show them after OnEnable hides them.
        /// </summary>
        public GameObject ShareVideo {
            get {
                return _shareVideoBtns;
            }
        }

        public GameObject SharePhoto {
            get {
                return _sharePhotoBtn;
            }
        }

        protected override void OnStart() {
            // Also fetched in OnEnable, because Unity runs OnEnable before Start on first
            // activation.
            _settings = CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.Model.GameSetting;
        }

        private void OnEnable() {
            if (_gameController == null) {
                _gameController = FindObjectOfType<GameController>();
            }

            if (_settings == null) {
                _settings = CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.Model.GameSetting;
            }

            // Every enable starts with photo sharing visible and video sharing hidden.
            _shareVideoBtns.SetActive(false);
            _sharePhotoBtn.SetActive(true);

            if (_gameController != null && _gameController.Model.State == GameState.Survival) {
                // Reported on each enable while in survival state, not just once per run.
                CytaVan.Core.DonDestroyMonoSingleton<CytaVan.Plugins.AnalyticsManager>.Instance.LevelComplete();
            }
        }

        // Button Events
        private void OnBtnSharePhotoClick() {
            // Each handler raises its event only when it has subscribers.
            if (OnSharePhotoEvent != null) {
                OnSharePhotoEvent();
            }
        }

        private void OnBtnShareVideoClick() {
            if (OnShareVideoEvent != null) {
                OnShareVideoEvent();
            }
        }

        private void OnBtnMainMenuClick() {
            LevelItem currentGameLevel = CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.GetCurrentGameLevel();
            // Only a current level marked Completed counts as an exit; a missing level or any
            // other status is reported as uncompleted.
            if ((currentGameLevel != null) && (currentGameLevel.Status == LevelStatus.Completed))
            {
                CytaVan.Core.DonDestroyMonoSingleton<CytaVan.Plugins.AnalyticsManager>.Instance.ExitFromLevel();
            }
            else
            {
                CytaVan.Core.DonDestroyMonoSingleton<CytaVan.Plugins.AnalyticsManager>.Instance.LevelUncomplete();
            }

            if (OnMainMenuEvent != null) {
                OnMainMenuEvent();
            }
        }

        private void OnBtnRestartClick() {
            // Reported before the event is raised, so the restart is logged even with no listener.
            CytaVan.Core.DonDestroyMonoSingleton<CytaVan.Plugins.AnalyticsManager>.Instance.RestartLevel();
            if (OnRestartEvent != null)
            {
                OnRestartEvent();
            }
        }

        private void OnBtnNextClick() {
            if (OnNextEvent != null) {
                OnNextEvent();
            }
        }

        private void OnBtnGameServiceClick() {
            if (OnBtnGameServiceEvent != null) {
                OnBtnGameServiceEvent();
            }
        }

        private void OnBtnChallengeClick() {
            if (OnBtnChallengeEvent != null) {
                OnBtnChallengeEvent();
            }
        }
    }
}
