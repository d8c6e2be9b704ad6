/*
 * Drives the multiplayer result screen by routing the view's button events and the hardware back
 * button. Share photo starts a Facebook feed share, and share video switches the view's share
 * buttons. Next and back both load the multiplayer scene. Leaderboard opens the game service
 * all-time leaderboards, and help shows the manual popup. Subscriptions are made in _OnEnable and
 * removed one for one in _OnDisable.
 */
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core.Input;
using Mivezo.Scene;
using CytaVan.Core.Facebook;
using CytaVan.Core.Social;
using CytaVan.Domain;
using CytaVan.Utils;
using Mivezo.Domain.Game.UI;
using Mivezo.Utils;
using CytaVan.Plugins;
using CytaVan.Core;
using Mivezo.UI.Popup;
using Mivezo.App;
using Mivezo.UI.Game;

namespace Mivezo.UI.Multiplayer
{
    public class ResultMultiplayerController : UIController<ResultMultiplayerView>
    {
        #region Fields

        private PopupConfirmView _popup;

        private GameController _gameController;

        #endregion

        #region CytaVan.UI.UIController implementation

        protected override void OnStart()
        {
            base.OnStart();
            _popup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
        }

        protected override void _OnEnable()
        {
            // Only the first enable searches for the GameController. Any later enable, with the
            // field already set, disconnects Photon instead. If the search finds nothing, the next
            // enable searches again.
            if (_gameController == null)
            {
                this._gameController = GameObject.FindObjectOfType<GameController>();
            }
            else
            {
                PhotonNetwork.Disconnect();
            }
            View.OnSharePhotoEvent += OnSharePhoto;
            View.OnShareVideoEvent += OnShareVideo;
            View.OnNextEvent += OnNext;
            View.OnHelpEvent += OnHelp;
            View.OnBtnLeaderboardEvent += OnLeaderboard;

            DonDestroyMonoSingleton<InputManager>.Instance.BackBtnEvent += OnMainMenu; 
            FacebookController.OnShared += OnFeedShare;
        }


        /// <summary>
        /// Removes exactly the handlers added in _OnEnable, so repeated enable/disable cycles do
        /// not stack duplicate calls.
        /// </summary>
        protected override void _OnDisable()
        {
            View.OnSharePhotoEvent -= OnSharePhoto;
            View.OnShareVideoEvent -= OnShareVideo;
            View.OnNextEvent -= OnNext;
            View.OnHelpEvent -= OnHelp;
            View.OnBtnLeaderboardEvent -= OnLeaderboard;
            DonDestroyMonoSingleton<InputManager>.Instance.BackBtnEvent -= OnMainMenu;
            FacebookController.OnShared -= OnFeedShare;
        }

        #endregion

        #region Private methods

        void OnSharePhoto()
        {
            DonDestroyMonoSingleton<FacebookController>.Instance.FeedShare();
        }

        void OnShareVideo()
        {
            // False here shows the Facebook share button and hides the video share button.
            View.SetButtonsState(false);
        }

        void OnNext()
        {
            SceneLoader.LoadScene<MultiplayerSceneController>(true);
        }

        void OnLeaderboard()
        {
            // Opens the leaderboards with the all-time scope for the given leaderboard ID.
            DonDestroyMonoSingleton<GameServiceContext>.Instance.ShowGameCenterViewController(GameServiceViewControllerState.Leaderboards,GameServiceLeaderboardTimeScope.AllTime, "YOUR_LEADERBOARD_ID");
        }

        void OnHelp()
        {
            PopupTvOSManualView popup = DonDestroyMonoSingleton<CytaVan.UI.PopupManager>.Instance.GetRegisteredPopup<PopupTvOSManualView>();
            popup.ShowHelp();
        }        

        void OnMainMenu()
        {
            SceneLoader.LoadScene<MultiplayerSceneController>(true);
        }

		void OnFeedShare()
		{
		}

		#endregion
    }
}
