/*
 * Drives the lobby screen. On enable it fetches the private game code popup and hooks the view's
 * back, quick match and private match events, plus the lobby manager's room list updates, which go
 * straight to the foes panel's FillModel. _OnDisable removes the same handlers, so each enable
 * adds them only once.
 */
using CytaVan.Core;
using CytaVan.UI;
using UnityEngine;
using Mivezo.App;
using Mivezo.Domain.App;
using Mivezo.Domain.App.Settings;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Utils;
using Mivezo.Scene;
using Mivezo.Scene.Multiplayer;

namespace Mivezo.UI.Multiplayer
{
    public class LobbyController : CytaVan.UI.UIController<LobbyView> 
    {
        private PrivateGameCodeView _popupPivateGameCode;

        protected override void OnStart()
        {
            base.OnStart();
            
            // Invoked by name, so the string must match the method; it first runs after 0.2
            // seconds and then every 10 seconds.
            InvokeRepeating("RefreshMatchList", 0.2f, 10.0f);
        }
        
        protected override void _OnEnable()
        {
            _popupPivateGameCode = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PrivateGameCodeView>();
            
            View.OnBackEvent   += OnBack;
            View.OnQuickMatchEvent += CreateMatch;
            View.OnPrivateMatchEvent += PrivateMatch;
            View.LobbyManager.updateRoomsListAction +=View.FoesPanel.FillModel;
        }

        protected override void _OnDisable()
        {
            View.OnBackEvent   -= OnBack;
            View.OnQuickMatchEvent -= CreateMatch;
            View.OnPrivateMatchEvent -= PrivateMatch;
            View.LobbyManager.updateRoomsListAction -= View.FoesPanel.FillModel;
        }
        
        private void OnBack()
        {
            SceneLoader.LoadPrevScene(false);
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();
        }

        private void CreateMatch()
        {
            AppModel model =  MonoSingleton<Mivezo.App.AppController>.Instance.Model;
            // The mission type is set on the shared app model before random matchmaking starts
            // with no target room.
            model.MissionSetting.Mission = typeof(ScorchedSparksMultiplayer);
            PhotonSingleton<Mivezo.Multiplayer.Matchmaking>.Instance.StartMatchmaking(MatchmakingType.Random, null);
        }

        private void PrivateMatch()
        {
            // Shows the popup fetched in _OnEnable.
            _popupPivateGameCode.gameObject.SetActive(true);
        }
        
        private void RefreshMatchList()
        {
        }
        

    }
}
