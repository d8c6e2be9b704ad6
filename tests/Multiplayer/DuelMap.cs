using Mivezo;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Events;
using Mivezo.Scene.Multiplayer;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    /// <summary>
    /// The duel map as the master sees it: the foe in the room, both fighters' models, the game mode with its
    /// result views; both players report ready and the duel starts after its delay.
    /// </summary>
    internal class DuelMap
    {
        public PhotonRemotePlayer Foe;
        public GameController Game;
        public GamemodeDuel Duel;
        public AppModel Model;

        public static DuelMap Open(float duration, System.Func<DuelResult, GameObject> makeView)
        {
            DuelMap map = new DuelMap();
            map.Model = MultiplayerHost.Start();
            map.Model.MissionSetting.Mission = typeof(ScorchedSparksMultiplayer);
            new GameObject("Network").AddComponent<NetworkConnector>().Connect();
            MultiplayerHost.Frames(1);
            PhotonNetwork.CreateRoom("duel", new RoomOptions { MaxPlayers = 2 }, null);
            MultiplayerHost.Frames(1);
            map.Foe = PhotonRemotePlayer.JoinRoom("Foe", null);

            map.Game = new GameObject("Game").AddComponent<GameController>();
            map.Game.Model.Boss = new Humanoid(new HumanoidLevels { Health = 100f });

            GameObject events = new GameObject("NetworkEvents");
            events.SetActive(false);
            events.AddComponent<PhotonView>().viewID = 1;
            NetworkEventsDispatcher dispatcher = events.AddComponent<NetworkEventsDispatcher>();
            events.SetActive(true);

            map.Duel = MultiplayerHost.Inactive<GamemodeDuel>("Duel");
            MultiplayerHost.Set(map.Duel, "_duration", duration);
            MultiplayerHost.Set(map.Duel, "_winView", makeView(DuelResult.Won));
            MultiplayerHost.Set(map.Duel, "_loseView", makeView(DuelResult.Lost));
            MultiplayerHost.Set(map.Duel, "_drawView", makeView(DuelResult.Draw));
            map.Duel.gameObject.SetActive(true);
            MultiplayerHost.Frames(1);

            dispatcher.photonView.RPC("RpcPlayerReady", PhotonTargets.All, PhotonNetwork.player.ID);
            map.Foe.RPC(dispatcher.photonView, "RpcPlayerReady", map.Foe.Player.ID);
            MultiplayerHost.Frames(51);
            Assert.True(map.Duel.IsStarted);
            return map;
        }
    }
}
