/*
 * Drives the end-of-run screen for survival levels and exposes static helpers that read the
 * leaderboard attribute. A level counts as survival when its scene controller type carries
 * LeaderBoardIDAttribute. Creating the controller starts SurvivalManager only if that attribute
 * has a non-empty ID. Enabling the controller wires the view's buttons and the scene back event to
 * scene loads, sharing and game-service calls, and disabling it unwires the same handlers.
 * SurvivalInfo redraws elapsed time and kill count every frame from the mission statistics.
 */
using System;
using UnityEngine;
using System.Reflection;
using CytaVan.Core;
using CytaVan.Core.Facebook;
using CytaVan.Domain;
using CytaVan.Scene;
using CytaVan.UI.Window;
using Mivezo.Domain.Game.UI;
using Mivezo.Game.Mission;
using Mivezo.Game.Survival;
using Mivezo.Scene;
using Mivezo.UI.Popup;
using DG.Tweening;
using CytaVan.Core.Sound;
using CytaVan.UI;

namespace Mivezo.UI.Game
{
    public class SurvivalController : UIController<SurvivalView>
    {
        private PopupConfirmView _popup;
        private GameController _gameController;

        protected override void OnCreate()
        {
            base.OnCreate();
            var id = GetLeaderBoardID();
            if (!string.IsNullOrEmpty(id))
            {
                // Survival state is set up only when a usable leaderboard ID exists, which is
                // stricter than the IsSurvival check.
                MonoSingleton<SurvivalManager>.Instance.Initialize();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The confirm popup is cached here because OnRestart depends on it, so a restart must
            // not happen before OnStart has run.
            _popup = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();

            MonoSingleton<SoundManager>.Instance.Play("SuccessFinishLevel");
        }

        protected override void _OnEnable()
        {
            View.OnSharePhotoEvent += OnSharePhoto;
            View.OnShareVideoEvent += OnShareVideo;
            View.OnNextEvent += OnNext;
            View.OnMainMenuEvent += OnMainMenu;
            View.OnRestartEvent += OnRestart;
            View.OnBtnChallengeEvent += OnBtnChallenge;
            if (_gameController == null)
            {
                // The lookup runs once and the result is kept across later enables.
                _gameController = FindObjectOfType<GameController>();
            }
            View.OnBtnGameServiceEvent += OnGameService;
            // The scene's back action is routed to the same handler as the main menu button.
            MivezoSceneController.OnBackEvent += OnMainMenu; 

        }

        /// <summary>
        /// Assumes an MivezoSceneController exists in the scene; returns an empty string when the
        /// attribute or its ID is missing.
        /// </summary>
        public static  string GetLeaderBoardID()
        {
            MivezoSceneController levelObject = FindObjectOfType<MivezoSceneController>();
            var attributes = Attribute.GetCustomAttribute(levelObject.GetType(), typeof(LeaderBoardIDAttribute)) as LeaderBoardIDAttribute;
            if ((attributes != null) && !string.IsNullOrEmpty(attributes.LeaderBoardId))
            {
                return attributes.LeaderBoardId;
            }

            return string.Empty;             
        }
		
        public static string  GetSurvivaBestScoresKey()
        {
            var id = GetLeaderBoardID();
            // The leaderboard ID is appended to a fixed prefix, so "abc" gives
            // "survivalBestScoreabc". A scene with no ID gives the bare prefix, which all such
            // scenes share.
            return  string.Format("survivalBestScore{0}", id);
        }

      
        /// <summary>
        /// This only checks that the attribute is present, so a type whose ID is empty still counts
        /// as survival here.
        /// </summary>
        public static bool IsSurvival(Type level)
        {
            var attributes = System.Attribute.GetCustomAttribute(level, typeof(LeaderBoardIDAttribute)) as LeaderBoardIDAttribute;
            return attributes != null;
        }

        

        protected override void _OnDisable()
        {
            View.OnSharePhotoEvent -= OnSharePhoto;
            View.OnShareVideoEvent -= OnShareVideo;
            View.OnNextEvent -= OnNext;
            View.OnMainMenuEvent -= OnMainMenu;
            View.OnRestartEvent -= OnRestart;
            View.OnBtnChallengeEvent -= OnBtnChallenge;
            View.OnBtnGameServiceEvent -= OnGameService;
            MivezoSceneController.OnBackEvent -= OnMainMenu; 
        }

        private void OnSharePhoto()
        {
            FacebookController.Instance.FeedShare();
        }

        private void OnShareVideo()
        {
            // This swaps the share buttons, leaving the photo option visible in place of the video
            // one.
            View.ShareVideo.SetActive(false);
            View.SharePhoto.SetActive(true);
        }

        private void OnNext()
        {
            // The selected challenge is cleared before leaving, so the next scene does not start
            // with a challenge from this run.
            GameServiceContext.Instance.SelectedChallenge = null;
            SceneLoader.LoadScene<SurvivalMapSceneController>(false);
        }

        private void OnMainMenu()
        {
            GameServiceContext.Instance.SelectedChallenge = null;
            SceneLoader.LoadScene<MainSceneController>(false);
        }

        private void OnRestart()
        {
            // The scene reloads only through the callback passed to the popup, so the player has
            // to go through the confirm popup first.
            _popup.Show(string.Empty, () =>
            {
                SceneLoader.ReloadScene();
            }, null, true, true);
        }

        private void OnGameService()
        {
            GameServiceContext.Instance.ShowGameCenterViewController(GameServiceViewControllerState.Leaderboards, GameServiceLeaderboardTimeScope.AllTime, null);
        }

        private void OnBtnChallenge()
        {
            string leaderBoardName = GetLeaderBoardID();
            if (string.IsNullOrEmpty(leaderBoardName))
            {
                // An empty ID is turned into null, so the game-service call gets no board name
                // instead of an empty one.
                leaderBoardName = null;
            }
            GameServiceContext.Instance.ShowGameCenterViewController(GameServiceViewControllerState.Leaderboards, GameServiceLeaderboardTimeScope.AllTime, leaderBoardName);
        }
    }

    /// <summary>
    /// Rebuilds an hours:minutes:seconds string every frame in which hours can exceed 24.
    /// </summary>
    class SurvivalInfo : MonoBehaviour
    {
        [SerializeField]
        private TextMesh _time;
        [SerializeField]
        private TextMesh _enemies;


        void Update()
        {
            var currentTime = MonoSingleton<MissionStatisticsController>.Instance.Model.Time;
            string seconds;
            string minutes;
            string hours;
            // TimeSpan.ToString prints days as a leading "d." segment, so the split yields one
            // extra field and the indexes shift by one.
            if (TimeSpan.FromSeconds(currentTime).Days == 0)
            {
                // For 65.5 s the text "00:01:05.5000000" splits into 00, 01, 05 and the fraction,
                // so index 2 is the seconds.
                var arr = TimeSpan.FromSeconds(currentTime).ToString().Split(':', ':', '.');
                seconds = arr[2];
                minutes = arr[1];
                hours = arr[0];
            }
            else
            {
                // For 93784 s the text "1.02:03:04" splits into 1, 02, 03, 04. Index 1 is the hour
                // part, which is stored in the local named days.
                var arr = TimeSpan.FromSeconds(currentTime).ToString().Split(':', ':', ':', '.');
                seconds = arr[3];
                minutes = arr[2];
                int days;
                int.TryParse(arr[1], out days);
                // Whole days are folded into the hours, so 2 + 1 × 24 shows 26:03:04.
                hours = (days + (TimeSpan.FromSeconds(currentTime).Days * 24)).ToString();
            }

            _time.text = string.Format("{0}:{1}:{2}", hours, minutes, seconds);
            _enemies.text = MonoSingleton<MissionStatisticsController>.Instance.Model.KilledEnemyCount.ToString();
        }
    }

    /// <summary>
    /// Pairs a container object with its score label so both can be set in the inspector.
    /// </summary>
    [Serializable]
    public class ScoreBest
    {
        public GameObject parent;
        public TextMesh score;
    }
}
