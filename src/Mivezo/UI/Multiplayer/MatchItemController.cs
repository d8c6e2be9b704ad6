/*
 * Handles one row in the match list: it keeps the room the row was built from and, on play, starts
 * one-on-one matchmaking for that room. View events are hooked on enable and unhooked on disable.
 */
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Lobby.Match;
using ExitGames.Client.Photon.LoadBalancing;
using Mivezo.Multiplayer.Utils;
using UnityEngine;

namespace Mivezo.UI.Multiplayer
{
    public class MatchItemController : CytaVan.UI.UIController<MatchItemView>
    {
        private RoomInfo _model = null;
        private PopupChallengeView _popupConfirm;

        protected override void _OnEnable()
        {
            View.OnPlayEvent += OnPlay;
            View.OnSendInviteEvent += OnSendInvite;
        }

        protected override void _OnDisable()
        {
            View.OnPlayEvent -= OnPlay;
            View.OnSendInviteEvent -= OnSendInvite;
        }


        protected override void OnStart()
        {
            base.OnStart();
            _popupConfirm = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupChallengeView>();
        }

        public void ApplyModel(object model)
        {
            // Only a RoomInfo is stored; other models, such as the ToJson result used for
            // generated rows, still reach the view but leave _model null, so OnPlay ignores those
            // rows.
            if (model is RoomInfo)
            {
                _model = model as RoomInfo;
            }
            View.ApplyModel(model);
        }

        private void OnPlay()
        {
            RoomInfo model = _model;
            if (model == null)
            {
                return;
            }

            PlayerData data = PlayerData.FromJson((string)model.CustomProperties["OD"]);

            PhotonSingleton<Matchmaking>.Instance.StartMatchmaking(MatchmakingType.OneVsOne, model);
        }

        private void OnSendInvite()
        {
        }

    }
}
