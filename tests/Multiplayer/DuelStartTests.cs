/*
 * Shows how the duel start is agreed. When both players are ready, the master sets a start time
 * five seconds ahead on the network clock and sends it to the foe, and the wait screen counts down
 * to it and closes. A client instead stays waiting until the master's start message arrives.
 * Connect builds the duel scene with a wait screen whose timer and roots are filled in by field
 * name, then connects. OpenMap loads the map, and each test has the other side send its ready RPC
 * through the dispatcher's view.
 */
using System.Linq;
using Mivezo;
using Mivezo.Multiplayer.Events;
using Mivezo.UI.Multiplayer.Game;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    [Collection("Engine")]
    public class DuelStartTests
    {
        private NetworkEventsDispatcher _dispatcher;
        private WaitScreenViewController _waitScreen;
        private TextMesh _timer;

        // The duel map loads with its wait screen; the player's fighter comes with it and reports him ready.
        private void OpenMap()
        {
            DuelMap.Load();
            _dispatcher = NetworkEventsDispatcher.Instance;
            MultiplayerHost.Frames(1);
        }

        private void Connect()
        {
            MultiplayerHost.Start(DuelMap.Scene(() =>
            {
                _waitScreen = MultiplayerHost.Inactive<WaitScreenViewController>("WaitScreen");
                _timer = MultiplayerHost.Child<TextMesh>(_waitScreen, "Timer");
                MultiplayerHost.Set(_waitScreen, "_timer", _timer);
                // The private fields are filled while the wait screen is inactive, and it is
                // activated only afterwards.
                MultiplayerHost.Set(_waitScreen, "_messageRoot", MultiplayerHost.ChildObject(_waitScreen, "Message"));
                MultiplayerHost.Set(_waitScreen, "_timerRoot", MultiplayerHost.ChildObject(_waitScreen, "TimerRoot"));
                _waitScreen.gameObject.SetActive(true);
            }));
            new GameObject("Network").AddComponent<NetworkConnector>().Connect();
            MultiplayerHost.Frames(1);
        }

        [Fact]
        public void WhenBothAreReady_TheMasterStartsTheDuelForBoth_AndTheWaitEndsOnTheNetworkClock()
        {
            Connect();
            PhotonNetwork.CreateRoom("duel", new RoomOptions { MaxPlayers = 2 }, null);
            MultiplayerHost.Frames(1);
            PhotonRemotePlayer foe = PhotonRemotePlayer.JoinRoom("Foe", null);
            OpenMap();
            PhotonView events = _dispatcher.photonView;

            Assert.False(_dispatcher.IsDuelStarted);
            foe.RPC(events, "RpcPlayerReady", foe.Player.ID);

            Assert.True(_dispatcher.IsDuelStarted);
            PhotonRemotePlayer.Rpc start = foe.ReceivedRpcs.Single(r => r.Method == "RpcDuelStart");
            // The start time the master keeps and the one sent in RpcDuelStart must be the same
            // value.
            Assert.Equal(_dispatcher.DuelStartTime, (double)start.Parameters[0]);
            Assert.Equal(PhotonNetwork.time + 5.0, _dispatcher.DuelStartTime, 3);

            MultiplayerHost.Frames(1);
            // A frame later just under 5 s remain and the timer shows 00:04, so the fraction of a
            // second is dropped.
            Assert.Equal("00:04", _timer.text);
            // Fifty more frames carry the network clock past the start time, and the wait screen
            // closes.
            MultiplayerHost.Frames(50);
            Assert.False(_waitScreen.gameObject.activeSelf);
        }

        [Fact]
        public void AClientLeavesTheStartToTheMaster()
        {
            Connect();
            PhotonRemotePlayer host = PhotonRemotePlayer.CreateRoom("duel", new RoomOptions { MaxPlayers = 2 }, "Host", null);
            PhotonNetwork.JoinRoom("duel");
            MultiplayerHost.Frames(1);
            OpenMap();
            PhotonView events = _dispatcher.photonView;

            host.RPC(events, "RpcPlayerReady", host.Player.ID);
            // The other side's ready report does not make a client start the duel.
            Assert.False(_dispatcher.IsDuelStarted);
            Assert.True(_waitScreen.gameObject.activeSelf);

            host.RPC(events, "RpcDuelStart", PhotonNetwork.time + 2.0);
            Assert.True(_dispatcher.IsDuelStarted);
            // Twenty-five frames take the clock past the start time set 2 s ahead.
            MultiplayerHost.Frames(25);
            Assert.False(_waitScreen.gameObject.activeSelf);
        }
    }
}
