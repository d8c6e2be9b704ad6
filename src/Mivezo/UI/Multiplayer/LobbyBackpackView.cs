/*
 * Turns the lobby backpack buttons into events. Each private click handler raises its event only
 * when a subscriber exists, so a click with nothing attached does nothing instead of throwing.
 * LobbyBackpackController subscribes to the back, equip, start, recommended and game-service
 * events. _tickets is the tickets menu object that the controller re-shows on back.
 */
namespace Mivezo.UI.Multiplayer
{
    using CytaVan.Domain.Observer;
    using CytaVan.UI;
    using Mivezo.Configuration;
    using Mivezo.Domain.App.Settings;
    using Mivezo.Domain.Game.Account;
    using Mivezo.Domain.Game.Shop.ArmorShop;
    using Mivezo.Domain.Game.Shop.ConsumableShop;
    using Mivezo.Domain.Game.UI;
    using Mivezo.UI.MapMenu;
    using Mivezo.UI.Shops;
    using Mivezo.Game.Objects.Units.LivingSlug;
    using UnityEngine;
    using Photon;
    using Mivezo.Game.Data;
    using Mivezo.Game.Objects.Units.Slug;
    using CytaVan.Core;

    public class LobbyBackpackView : UIView
    {
        /// <summary>
        /// The controller reads MultiplayerMenuView from this object and updates its ticket
        /// counter.
        /// </summary>
        public GameObject _tickets;
        private bool isRecommended = true;

        #region Events

        /// <summary>
        /// Each event is a parameterless action, so subscribers must read any state they need from
        /// the view or the model.
        /// </summary>
        public event System.Action OnBackEvent;
        public event System.Action OnEquipEvent;
        public event System.Action OnPlayEvent;
        public event System.Action OnStartEvent;
        public event System.Action OnRecommendedEvent;
        public event System.Action OnSpecialPacksEvent;
        public event System.Action OnGameServiceEvent;

        #endregion

        #region Handlers

        private void OnBtnBackClick()
        {
            if (OnBackEvent != null)
                OnBackEvent();
        }

        private void OnBtnEquipClick()
        {
            if (OnEquipEvent != null)
                OnEquipEvent();
        }

        private void OnBtnStartClick()
        {
            if (OnStartEvent != null)
                OnStartEvent();
        }

        private void OnBtnGameServiceClick()
        {
            if (OnGameServiceEvent != null)
                OnGameServiceEvent();
        }

        #endregion
    }
}
