/*
 * Covers how a duel ends and what it pays: a foe at zero health means a win, running out of time
 * lets the remaining health decide, and equal health is a draw that still counts as failed.
 * StartDuel opens the duel map for a given length in seconds and gives it plain inactive objects
 * as result views. It also records the wallet's gold and gems so each test can check the change
 * after the result. The tests advance the engine by frames, then read the game model, the views'
 * active state and the wallet.
 */
using Mivezo.App;
using Mivezo.Multiplayer;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    /// <summary>
    /// Test classes in the same xUnit collection never run in parallel, so these tests do not
    /// overlap on the engine and its singletons.
    /// </summary>
    [Collection("Engine")]
    public class DuelResultTests
    {
        private DuelMap _map;
        private GameController _game;
        private GamemodeDuel _duel;
        private GameObject _win;
        private GameObject _lose;
        private GameObject _draw;

        private int _gold;
        private int _gems;

        private void StartDuel(float duration)
        {
            DuelMap map = DuelMap.Open(duration, result => View(result.ToString()));
            _win = MultiplayerHost.Get<GameObject>(map.Duel, "_winView");
            _lose = MultiplayerHost.Get<GameObject>(map.Duel, "_loseView");
            _draw = MultiplayerHost.Get<GameObject>(map.Duel, "_drawView");
            _map = map;
            _game = map.Game;
            _duel = map.Duel;
            _gold = map.Model.Wallet.Gold;
            _gems = map.Model.Wallet.Gems;
        }

        /// <summary>
        /// Each result view starts inactive, so activeSelf later shows which result the duel
        /// reached.
        /// </summary>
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
            AppController.Instance.Model.ShopModel.AvailableMultiplier = 2;

            _map.FoeHealth(0f);
            MultiplayerHost.Frames(1);

            Assert.True(_game.Model.GameWon);
            Assert.True(_win.activeSelf);
            Assert.False(_lose.activeSelf);
            // The map's win rewards, doubled by the shop's multiplier.
            Wallet wallet = AppController.Instance.Model.Wallet;
            // With the multiplier at 2, gains of 300 gold and 4 gems mean a win on this map pays
            // 150 and 2.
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
            Assert.False(_lose.activeSelf);

            // Ten more frames run the clock past the 2 s end, and the lower health loses.
            MultiplayerHost.Frames(10);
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
            _map.FoeHealth(50f);
            MultiplayerHost.Frames(11);

            Assert.True(_game.Model.GameFailed);
            Assert.True(_draw.activeSelf);
        }
    }
}
