using System;
using System.Collections.Generic;
using Mivezo;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units;
using Mivezo.Game.Units.AreaTrigger;
using Mivezo.Game.Units.NetPlayer;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Events;
using Mivezo.Multiplayer.Network;
using Mivezo.Multiplayer.Player;
using Mivezo.Scene.Multiplayer;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    /// <summary>
    /// The duel map as the master sees it: the foe in the room, the game mode with its result views; the
    /// player's fighter comes with the map, the foe reports ready and the duel starts after its delay.
    /// </summary>
    internal class DuelMap
    {
        public const string Name = "ScorchedSparksMultiplayer";

        public PhotonRemotePlayer Foe;
        public PhotonView FoeView;
        public GameController Game;
        public GamemodeDuel Duel;
        public AppModel Model;

        /// <summary>
        /// Fills the duel map's scene as it loads: after the host's scene controller and camera, what the map
        /// holds: the game controller, the duel's network events, and what fill adds.
        /// </summary>
        public static Action<string> Scene(Action fill)
        {
            return name =>
            {
                Program.FillScene(name);
                if (name != Name)
                {
                    return;
                }
                new GameObject("Game").AddComponent<GameController>();
                GameObject events = new GameObject("NetworkEvents");
                events.SetActive(false);
                events.AddComponent<PhotonView>().viewID = 1;
                events.AddComponent<NetworkEventsDispatcher>();
                events.SetActive(true);
                if (fill != null)
                {
                    fill();
                }
            };
        }

        /// <summary>
        /// The map loads with the player in the duel's room.
        /// </summary>
        public static void Load()
        {
            PlayerPrefab();
            EngineHost.LoadScene(Name);
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            child.transform.localPosition = Vector3.zero;
            return child;
        }

        // The network player's prefab as the game's resources hold it, and as the game caches it: the root with
        // its view, the player's model and events and movement sync, and the player, inactive until his root is
        // instantiated.
        public static void PlayerPrefab()
        {
            GameObject root = Resources.Load<GameObject>("Prefabs/Multiplayer/Player/Player");
            root.SetActive(true);
            PhotonView view = root.AddComponent<PhotonView>();
            NetworkPlayerRoot networkRoot = root.AddComponent<NetworkPlayerRoot>();
            root.AddComponent<NetworkPlayerEventsSync>();
            NetworkDuelPlayerMovementSync movement = root.AddComponent<NetworkDuelPlayerMovementSync>();
            view.ObservedComponents = new List<Component> { networkRoot, movement };

            GameObject eli = Child(root, "Eli");
            eli.SetActive(false);
            eli.layer = LayerMask.NameToLayer("AllyLayer");
            eli.AddComponent<CapsuleCollider>();
            eli.AddComponent<HitMarker>();
            NetPlayerController player = eli.AddComponent<NetPlayerController>();
            MultiplayerHost.Set(Child(eli, "ViewArea").AddComponent<ViewAreaTrigger>(), "_targetLayers", new[] { "EnemyLayer" });
            MultiplayerHost.Set(player, "_pickUpArea", Child(eli, "PickUpArea").AddComponent<PickUpAreaTrigger>());
            MultiplayerHost.Set(player, "_attackPointLight", Child(eli, "AttackPointLight").transform);
            MultiplayerHost.Set(player, "_shotPoint", Child(eli, "ShotPoint").transform);
            MultiplayerHost.Set(networkRoot, "_player", player);
            PhotonNetwork.PrefabCache[NetworkPlayerRoot.PrefabName] = root;
        }

        public static DuelMap Open(float duration, Func<DuelResult, GameObject> makeView)
        {
            DuelMap map = new DuelMap();
            map.Model = MultiplayerHost.Start(Scene(() =>
            {
                map.Duel = MultiplayerHost.Inactive<GamemodeDuel>("Duel");
                MultiplayerHost.Set(map.Duel, "_duration", duration);
                MultiplayerHost.Set(map.Duel, "_winView", makeView(DuelResult.Won));
                MultiplayerHost.Set(map.Duel, "_loseView", makeView(DuelResult.Lost));
                MultiplayerHost.Set(map.Duel, "_drawView", makeView(DuelResult.Draw));
                map.Duel.gameObject.SetActive(true);
            }));
            map.Model.MissionSetting.Mission = typeof(ScorchedSparksMultiplayer);
            new GameObject("Network").AddComponent<NetworkConnector>().Connect();
            MultiplayerHost.Frames(1);
            PhotonNetwork.CreateRoom("duel", new RoomOptions { MaxPlayers = 2 }, null);
            MultiplayerHost.Frames(1);
            map.Foe = PhotonRemotePlayer.JoinRoom("Foe", null);
            Load();
            map.Game = UnityEngine.Object.FindObjectOfType<GameController>();
            map.FoeView = map.Foe.Instantiate(NetworkPlayerRoot.PrefabName, new Vector3(0f, 0f, 10f), Quaternion.Euler(0f, 180f, 0f),
                new object[] { Newtonsoft.Json.JsonConvert.SerializeObject(new Humanoid(new HumanoidLevels { Health = 100f })) }).GetComponent<PhotonView>();
            MultiplayerHost.Frames(1);

            map.Foe.RPC(NetworkEventsDispatcher.Instance.photonView, "RpcPlayerReady", map.Foe.Player.ID);
            MultiplayerHost.Frames(51);
            Assert.True(map.Duel.TimeLeft < duration);
            return map;
        }

        /// <summary>
        /// The foe's side sends his fighter's health, on his line's middle, standing.
        /// </summary>
        public void FoeHealth(float health)
        {
            Foe.Send(FoeView, health, 0.5f, 0f);
        }
    }
}
