/*
 * Base view for the multiplayer result screens. It fills the nickname and rank texts and re-raises
 * its button clicks as events for ResultMultiplayerController. On enable it shows the game-service
 * nickname and calls the virtual SetPlayerRank, which the win and lose views override. When the
 * game is won or failed, it shows the Facebook share button and the leaderboard button. Subclasses
 * add reward display and rank changes after calling base.OnEnable. The nested
 * ChangePlatformObjects struct toggles between a tvOS object and a default object.
 */
using CytaVan.Core;
using CytaVan.Core.Facebook;
using CytaVan.Domain;
using CytaVan.UI;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.Scene;
using Mivezo.UI.Game;
using System;
using System.Collections;
using Mivezo.Domain.Game.UI;
using Mivezo.PlayerDuels;
using Mivezo.Configuration;
using UnityEngine;
using Mivezo.UI.Popup;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.UI.Wallet;
using CytaVan.Core.ReplayKit;
using CytaVan.Plugins;
using CytaVan.Domain.Observer;
using System.Collections.Generic;
using CytaVan.Core.MultipeerConnectivity;
using Mivezo.Social;
using Mivezo.Social.SubContollers;
using CytaVan.Core.Social;
using CytaVan.Core.AudioControl;
using Mivezo.Common;

namespace Mivezo.UI.Multiplayer
{
	public class ResultMultiplayerView : UIView
	{
        /// <summary>
        /// SetActiveObjects tolerates missing objects. SetDisableObjects deactivates both objects.
        /// </summary>
        [Serializable]
        public struct ChangePlatformObjects
        {
            public GameObject _objectTVOS;
            public GameObject _objectDefault;

            public ChangePlatformObjects(GameObject objectTVOS, GameObject objectDefault)
            {
                _objectTVOS = objectTVOS;
                _objectDefault = objectDefault;
            }

            public void SetActiveObjects()
            {
                bool isTVOS = false;
                isTVOS = false;

                // The flag stays false, so the tvOS object is hidden and the default one is shown.
                if (_objectTVOS != null)
                {
                    _objectTVOS.SetActive(isTVOS);
                }

                if (_objectDefault != null)
                {
                    _objectDefault.SetActive(!isTVOS);
                }
            }

            public void SetDisableObjects()
            {
                _objectTVOS.SetActive(false);
                _objectDefault.SetActive(false);
            }
        }

		#region Events

		/// <summary>
		/// Raised by the click handlers below, only when something is subscribed.
		/// </summary>
		public event Action OnSharePhotoEvent;
		public event Action OnShareVideoEvent;
		public event Action OnNextEvent;
		public event Action OnHelpEvent;
        public event Action OnBtnLeaderboardEvent;

		#endregion


		[SerializeField]
		public GameObject _saleInStore;


		#region Fields
        public GameSetting _settings;

        public TextMesh _playerNickname;
        public TextMesh _rivalNickname;
        
        public TextMesh _playerCurRank;
        public TextMesh _playerRivalCurRank;
        public TextMesh _playerTextRank;
		
        public tk2dButton _btnNext;

        private string _playerNickNameText;
        private string _rivalNickNameText;
        private float _prayerRank;
        private float _rivalRank;

		[SerializeField]
		public GameObject _btnShareVideo;
		[SerializeField]
		public GameObject _btnFbShare;

        [SerializeField]
        public GameObject _btnLeaderBoard;

        [SerializeField] 
		public MissionRewards _commonRewards;  

		[SerializeField] 
		public MultiplayerStatisticsController _statisticController;
		public PopupConfirmView _popupConfirm;


		public bool doubleCheckForReplayKit;

		GameController _gameController;

        [SerializeField]
        public ChangePlatformObjects _btns;

		#endregion

        #region Properties

        public string PlayerNickname
        {
            get
            {
                return _playerNickNameText;
            }

            // The setter also updates the text mesh immediately.
            set
            {
                this._playerNickNameText = value;
                _playerNickname.text = this._playerNickNameText;
            }
        }

        public string RivalNickName
        {
            get
            {
                return this._rivalNickNameText;
            }

            set
            {
                this._rivalNickNameText = value;
                _rivalNickname.text = this._rivalNickNameText;
            }
        }

        /// <summary>
        /// Only stores the value. Subclasses write the rank texts in SetPlayerRank.
        /// </summary>
        public float PlayerRank
        {
            get
            {
                return _prayerRank;
            }

            set
            {
                this._prayerRank = value;
            }
        }

        public float RivalRank
        {
            get
            {
                return this._rivalRank;
            }

            // The "####0" format prints a whole number with at least one digit, so 0 shows "0" and
            // 12.6 shows "13".
            set
            {
                this._rivalRank = value;
                _playerRivalCurRank.text = this._rivalRank.ToString("####0");
            }
        }
        #endregion

		/// <summary>
		/// OnEnable reads the settings again if they are still null because OnStart has not run
		/// yet.
		/// </summary>
		protected override void OnStart ()
		{
            _settings = MonoSingleton<AppController>.Instance.Model.GameSetting;
            _popupConfirm = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
		}
		#region CytaVan.UI.UIView overrides

		protected virtual void OnEnable ()
		{
            SetPlayerNickname();
            // Virtual call, so a subclass override runs before the subclass's own OnEnable code.
            SetPlayerRank();
            if(_settings == null)
            {
                _settings = MonoSingleton<AppController>.Instance.Model.GameSetting;
            }
	
			var gameLevel = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
	

            // Waits 0.5 s through the helper, then only logs.
            StartCoroutine(UpdateViews());

			if(_gameController == null)
			{
				_gameController = GameObject.FindObjectOfType<GameController>();
			}

			if(_gameController != null)
			{
				// On either outcome the Facebook button replaces the video button, and the
				// leaderboard button appears.
				if(_gameController.Model.GameWon || _gameController.Model.GameFailed) 
				{
					SetButtonsState(false);
                    _btnLeaderBoard.SetActive(true);
				}
			}
		}

        protected virtual void OnDisable()
        {
            SetPlayerNickname();
            // Hides the leaderboard button again, so it is only visible while an ended game's
            // result is shown.
            _btnLeaderBoard.SetActive(false);
        }
		#endregion

        #region Private methods

        /// <summary>
        /// When the player is not authenticated, the nickname text is left as it was.
        /// </summary>
        private void SetPlayerNickname()
        {
            if (DonDestroyMonoSingleton<GameServiceContext>.Instance.IsPlayerAuthenticated())
            {
                string playerName = DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerAlias;
                this.PlayerNickname = playerName;
            }
        }

		#endregion

        #region Public methods

        /// <summary>
        /// No-op here. The win and lose views override it.
        /// </summary>
        public virtual void SetPlayerRank()
        {
      
        }
		#endregion

		#region Handlers

		protected void OnBtnSharePhotoClick()
		{
			if(OnSharePhotoEvent != null) OnSharePhotoEvent();
		
		}

        IEnumerator UpdateViews()
        {
			yield return StartCoroutine(CollectionUtils.WaitForRealSeconds(0.5f));
            Debug.Log("UpdateViews");
        }

		protected void OnBtnShareVideoClick()
		{
			if(OnShareVideoEvent != null) OnShareVideoEvent();
		}

        protected void OnBtnLeaderboardClick()
        {
            if (OnBtnLeaderboardEvent != null) OnBtnLeaderboardEvent();
        }

		private void OnBtnNextClick()
		{
			if(OnNextEvent != null) OnNextEvent();
		}

		private void OnBtnHelpClick()
		{
			if(OnHelpEvent != null) OnHelpEvent();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Exactly one of the two share buttons is active: true shows video share, false shows
		/// Facebook share.
		/// </summary>
		public void SetButtonsState(bool isShareVideoEnable)
		{
			_btnFbShare.SetActive(!isShareVideoEnable);
			_btnShareVideo.SetActive(isShareVideoEnable);
		}

		#endregion
	}
}
