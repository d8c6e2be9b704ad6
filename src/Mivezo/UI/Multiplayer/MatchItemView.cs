/*
 * Displays one match row and reports its play and invite buttons as events. For a room model it
 * reads player data stored as JSON in the room's OD custom property and passes it on to
 * OnApplyModel. This override draws no other model types.
 */
using System;
using CytaVan.UI;
using UnityEngine;
using Mivezo.Domain.Shops;
using Mivezo.Multiplayer.Lobby.Match;
using ExitGames.Client.Photon.LoadBalancing;
using Mivezo.Core;
using Mivezo.Multiplayer.Data;
using Mivezo.Multiplayer.Utils;
using Mivezo.UI.Equipment;

namespace Mivezo.UI.Multiplayer
{
    public class MatchItemView : PlayerInfoView
    {
        /// <summary>
        /// Row height in local units; FoesPanelView uses it to space rows and to size the scroll
        /// content.
        /// </summary>
        public const float ItemHeight = 1.29f;
        
        public event Action OnPlayEvent;
        public event Action OnSendInviteEvent;

        [SerializeField] private GameObject _offlineRoot;
        [SerializeField] private GameObject _onlineRoot;
        
        protected override void OnApplyModel(object model)
        {
            if (model is RoomInfo)
            {
                var roomInfo = model as RoomInfo;

                PlayerData data = PlayerData.FromJson((string)roomInfo.CustomProperties["OD"]);
                
                OnApplyModel(data);
            }
        }
        
        private void OnBtnPlayClick()
        {
            if (OnPlayEvent != null)
            {
				OnPlayEvent();
			}
        }

        private void OnBtnSendInviteClick()
        {
            if (OnSendInviteEvent != null)
            {
                OnSendInviteEvent();
            }
        }

    }
}
