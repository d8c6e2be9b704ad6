/*
 * Network object that stands for one player and keeps its Humanoid model in step over Photon.
 * NetworkInstantiate sends the owner's model as JSON instantiation data. The owner uses the
 * GameController's local model, and every other client rebuilds one from that JSON. After
 * instantiation the object links and activates its NetPlayerController. Only the owner raises the
 * player-ready event. Only health is streamed: the owner writes it, and other clients apply
 * changed values and trigger OnDead.
 */
using Mivezo.Multiplayer.Events;
using Mivezo.Multiplayer.Utils;
using UnityEngine;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units.NetPlayer;
using Newtonsoft.Json;
using Mivezo.UI.Game;

namespace Mivezo.Multiplayer.Player
{
    public sealed class NetworkPlayerRoot : Photon.PunBehaviour, IPunObservable
    {
        public const string PrefabName = "Player";
        public Mivezo.Game.Units.NetPlayer.NetPlayerController Player { get { return _player; } }
        public bool IsLocalPlayer { get { return photonView.isMine; } }
        public Mivezo.Domain.Game.Units.Humanoid Model { get { return _model; } }
        [SerializeField]
        private NetPlayerController _player;
        private Humanoid _model;
        
        public override void OnPhotonInstantiate(PhotonMessageInfo info)
        {
            
            // Remote copies have no local GameController model for this player, so they take the
            // JSON string in instantiationData[0] written by GetNetworkInstantiationData.
            if (!photonView.isMine)
            {
                //we need to deserialize data to create the model humanoid
                var data = (string)photonView.instantiationData[0];
                _model = JsonConvert.DeserializeObject<Humanoid>(data);
            }
            else
            {
                _model = GetModel();
            }
            _player.NetworkRoot = this;
            _player.gameObject.SetActive(true);
            PlayerReady();
        }
        private void PlayerReady()
        {
            // Only the owner raises the ready event, so each player is announced once and not by
            // every client that sees it.
            if (photonView.isMine)
            {
                PhotonSingleton<NetworkEventsDispatcher>.Instance.RaisePlayerReady(this);
            }
        }
        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if (stream.isWriting)
            {
                var health = _model.Health;
                stream.Serialize(ref health);
            }
            else
            {
                // Health is applied and checked for death only when the received value differs.
                // OnDead runs on each changed value that leaves the model dead.
                var health = 0f;
                stream.Serialize(ref health);
                if (_model != null && health != _model.Health)
                {
                    _model.Health = health;
                    if (_model.IsDead())
                    {
                        Player.OnDead();
                    }
                }
            }
        }
        [System.Diagnostics.Conditional("UNITY_STANDALONE"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        void OnGUI()
        {
            if (_model != null)
            {
                var owner = photonView.owner;
                GUI.color = Color.white;
                // Each player gets its own row, placed by owner ID. ID 1 is drawn at y 430 and ID
                // 2 at y 460.
                GUI.Label(new Rect(20, 400 + owner.ID * 30f, 350f, 30f), $"{owner.name} [{_model.Health}] [{Player.transform.position}]");
                GUI.Label(new Rect(20, 350, 350f, 30f), $"{(PhotonNetwork.isMasterClient ? "Server" : "Client")} Ping = {PhotonNetwork.GetPing()}");
            }
        }
        //Helpers
        private static Humanoid GetModel()
        {
            var gameController = FindObjectOfType<GameController>();
            return gameController.Model.Eli;
        }

        private static object[] GetNetworkInstantiationData()
        {
            var instantiationData = new object[1];
            instantiationData[0] = JsonConvert.SerializeObject(GetModel()); //Json data of humanoid
            return instantiationData;
        }
        public static GameObject NetworkInstantiate(Vector3 position, Quaternion rotation)
        {
            // Uses group 0. Because the data comes from GetModel, the caller's scene must hold a
            // GameController.
            return PhotonNetwork.Instantiate(PrefabName, position, rotation, 0, GetNetworkInstantiationData());
        }
    }
}
