using Mivezo;
using Mivezo.App;
using Mivezo.Scene.Multiplayer;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Events;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    [Collection("Engine")]
    public class DuelResultTests
    {
        private PhotonRemotePlayer _foe;
        private GameController _game;
        private GamemodeDuel _duel;
        private GameObject _win;
        private GameObject _lose;
        private GameObject _draw;

        // The duel map as the master sees it: the foe in the room, both fighters' models, the game mode and its
        // result views; both players report ready and the duel starts after its delay.
        private int _gold;
        private int _gems;

        private void StartDuel(float duration)
        {
            AppModel model = MultiplayerHost.Start();
            model.MissionSetting.Mission = typeof(ScorchedSparksMultiplayer);
            _gold = model.Wallet.Gold;
            _gems = model.Wallet.Gems;
            new GameObject("Network").AddComponent<NetworkConnector>().Connect();
            MultiplayerHost.Frames(1);
            PhotonNetwork.CreateRoom("duel", new RoomOptions { MaxPlayers = 2 }, null);
            MultiplayerHost.Frames(1);
            _foe = PhotonRemotePlayer.JoinRoom("Foe", null);

            _game = new GameObject("Game").AddComponent<GameController>();
            _game.Model.Boss = new Humanoid(new HumanoidLevels { Health = 100f });

            GameObject events = new GameObject("NetworkEvents");
            events.SetActive(false);
            events.AddComponent<PhotonView>().viewID = 1;
            NetworkEventsDispatcher dispatcher = events.AddComponent<NetworkEventsDispatcher>();
            events.SetActive(true);

            _duel = MultiplayerHost.Inactive<GamemodeDuel>("Duel");
            _win = View("Win");
            _lose = View("Lose");
            _draw = View("Draw");
            MultiplayerHost.Set(_duel, "_duration", duration);
            MultiplayerHost.Set(_duel, "_winView", _win);
            MultiplayerHost.Set(_duel, "_loseView", _lose);
            MultiplayerHost.Set(_duel, "_drawView", _draw);
            _duel.gameObject.SetActive(true);
            MultiplayerHost.Frames(1);

            dispatcher.photonView.RPC("RpcPlayerReady", PhotonTargets.All, PhotonNetwork.player.ID);
            _foe.RPC(dispatcher.photonView, "RpcPlayerReady", _foe.Player.ID);
            MultiplayerHost.Frames(51);
            Assert.True(_duel.IsStarted);
        }

        private static GameObject View(string name)
        {
            GameObject view = new GameObject(name);
            view.SetActive(false);
            return view;
        }

        [Fact]
        public void TheFoeFalling_WinsTheDuel_AndTheWinViewShows()
        {
            StartDuel(60f);
            Assert.False(_duel.IsFinished);
            AppController.Instance.Model.ShopModel.AvailableMultiplier = 2;

            _game.Model.Boss.Health = 0f;
            MultiplayerHost.Frames(1);

            Assert.Equal(DuelResult.Won, _duel.Result);
            Assert.True(_game.Model.GameWon);
            Assert.True(_win.activeSelf);
            Assert.False(_lose.activeSelf);
            // The map's win rewards, doubled by the shop's multiplier.
            Wallet wallet = AppController.Instance.Model.Wallet;
            Assert.Equal(_gold + 300, wallet.Gold);
            Assert.Equal(_gems + 4, wallet.Gems);
        }

        [Fact]
        public void AtTheEndOfTime_TheHealthLeftDecides()
        {
            StartDuel(2f);
            _game.Model.Eli.Health = _game.Model.Boss.Health - 30f;
            MultiplayerHost.Frames(10);
            // 1.1 s into the 2 s duel.
            Assert.Equal(0.9f, _duel.TimeLeft, 3);
            Assert.False(_duel.IsFinished);

            MultiplayerHost.Frames(10);
            Assert.Equal(DuelResult.Lost, _duel.Result);
            Assert.True(_game.Model.GameFailed);
            Assert.True(_lose.activeSelf);
            // A loss gives the map's fail rewards, without the multiplier.
            Assert.Equal(_gold + 40, AppController.Instance.Model.Wallet.Gold);
        }

        [Fact]
        public void EqualHealthAtTheEnd_IsADraw_ThatCountsAsNotWon()
        {
            StartDuel(1f);
            _game.Model.Eli.Health = 50f;
            _game.Model.Boss.Health = 50f;
            MultiplayerHost.Frames(11);

            Assert.Equal(DuelResult.Draw, _duel.Result);
            Assert.True(_game.Model.GameFailed);
            Assert.True(_draw.activeSelf);
        }

        [Fact]
        public void TheFoeLeaving_WinsItForThePlayerWhoStays()
        {
            StartDuel(60f);
            _game.Model.Eli.Health = 10f;

            _foe.Leave();

            Assert.Equal(DuelResult.Won, _duel.Result);
            Assert.True(_win.activeSelf);
        }
    }
}
