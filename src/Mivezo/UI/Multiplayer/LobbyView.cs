/*
 * Exposes the lobby's button clicks as events and gives the controller its foes panel, challenge
 * popup and lobby manager. Each button handler raises its event only when something is subscribed,
 * so a click with no listener does nothing instead of throwing.
 */
using System;

using UnityEngine;
using Mivezo.Multiplayer.Lobby;

namespace Mivezo.UI.Multiplayer
{
    public class LobbyView : CytaVan.UI.UIView
    {
        public event Action OnBackEvent;
        public event Action OnQuickMatchEvent;
        public event Action OnPrivateMatchEvent;

        [SerializeField] private FoesPanelController _foesPanelController;
        [SerializeField] private PopupChallengeController _popUpChallengeController;

        [SerializeField] private LobbyManager _lobbyManager;
        
        public PopupChallengeController PopupChallengeController
        {
            get { return _popUpChallengeController; }
        }
        
        public FoesPanelController FoesPanel
        {
            get { return _foesPanelController; }
        }

        /// <summary>
        /// LobbyController hooks this manager's room list updates to FoesPanel.FillModel.
        /// </summary>
        public LobbyManager LobbyManager
        {
            get
            {
                return _lobbyManager;
            }
        }

        private void OnBtnBackClick()
        {
            if (OnBackEvent != null) OnBackEvent.Invoke();
        }

        private void OnBtnQuickMatchClick()
        {
            if (OnQuickMatchEvent != null) OnQuickMatchEvent.Invoke();
        }

        private void OnBtnPrivateMatchClick()
        {
            if (OnPrivateMatchEvent != null) OnPrivateMatchEvent.Invoke();
        }
    }
}
