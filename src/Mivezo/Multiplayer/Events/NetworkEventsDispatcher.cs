using System;
using System.Collections.Generic;
using Mivezo.Multiplayer.Utils;
using UnityEngine;

namespace Mivezo.Multiplayer.Events
{
    /// <summary>
    /// The duel's events between its players. Each player reports ready once his fighter is on the map; when
    /// every seat of the room has a ready player, the master sets the start a few seconds ahead on the network
    /// clock, so that the countdowns of both players end together.
    /// </summary>
    [RequireComponent(typeof(PhotonView))]
    public class NetworkEventsDispatcher : PhotonSingleton<NetworkEventsDispatcher>
    {
        public static event Action<double> OnDuelStartEvent;

        [SerializeField]
        private float _startDelay = 5f;

        private readonly List<int> _readyPlayers = new List<int>();
        private bool _isDuelStarted;
        private double _duelStartTime;

        public bool IsDuelStarted
        {
            get { return _isDuelStarted; }
        }

        public double DuelStartTime
        {
            get { return _duelStartTime; }
        }

        /// <summary>
        /// The local player's fighter is on the map; the other players hear it too.
        /// </summary>
        public void RaisePlayerReady(Photon.PunBehaviour player)
        {
            photonView.RPC("RpcPlayerReady", PhotonTargets.All, player.photonView.owner.ID);
        }

        [PunRPC]
        private void RpcPlayerReady(int playerId)
        {
            if (!_readyPlayers.Contains(playerId))
            {
                _readyPlayers.Add(playerId);
            }
            TryStartDuel();
        }

        /// <summary>
        /// Only the master starts the duel, once the room is full and all its players are ready.
        /// </summary>
        private void TryStartDuel()
        {
            Room room = PhotonNetwork.room;
            if (_isDuelStarted || !PhotonNetwork.isMasterClient || room == null)
            {
                return;
            }
            if (room.playerCount < room.maxPlayers || _readyPlayers.Count < room.playerCount)
            {
                return;
            }
            photonView.RPC("RpcDuelStart", PhotonTargets.All, PhotonNetwork.time + _startDelay);
        }

        [PunRPC]
        private void RpcDuelStart(double startTime)
        {
            if (_isDuelStarted)
            {
                return;
            }
            _isDuelStarted = true;
            _duelStartTime = startTime;
            if (OnDuelStartEvent != null)
            {
                OnDuelStartEvent(startTime);
            }
        }

        /// <summary>
        /// A player who becomes master starts the duel if all were ready already.
        /// </summary>
        public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
            TryStartDuel();
        }

        private void OnDestroy()
        {
            // The event belongs to this map's duel; its listeners go with the map.
            OnDuelStartEvent = null;
        }
    }
}
