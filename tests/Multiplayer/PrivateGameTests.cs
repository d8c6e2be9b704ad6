/*
 * Tests private duel games joined or opened by a four-digit code. The keypad is driven by sending
 * its button handler messages, then frames are run so the matchmaking and network components can
 * react. The other side of the room is a PhotonRemotePlayer, a friend who creates or joins a room
 * named by Matchmaking.GetPrivateRoomName for a code. The first two tests build a bare lobby with
 * OpenLobby. The third fills the Lobby scene through the engine's scene callback, so the same
 * objects are rebuilt each time the lobby loads, and it plays a duel through before coming back to
 * join again.
 */
using CytaVan.Core;
using ExitGames.Client.Photon;
using Mivezo;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Events;
using Mivezo.Multiplayer.Lobby.Match;
using Mivezo.Scene;
using Mivezo.Scene.Multiplayer;
using Mivezo.UI.Multiplayer;
using Mivezo.UI.Popup;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Multiplayer
{
    /// <summary>
    /// The "Engine" collection keeps xUnit from running these tests in parallel with the other
    /// engine tests, since they all share one engine and its singletons.
    /// </summary>
    [Collection("Engine")]
    public class PrivateGameTests
    {
        /// <summary>
        /// Set by OpenLobby or by the Lobby scene filler and read by EnterCode and the assertions,
        /// so one of those must run before a code is entered.
        /// </summary>
        private PrivateGameCodeView _keypad;
        private PopupConfirmView _message;

        // The lobby: the keypad and message popups, the network object that connects and matches.
        private void OpenLobby()
        {
            MultiplayerHost.Start();
            _keypad = MultiplayerHost.Keypad(4);
            _message = MultiplayerHost.ConfirmPopup();
            // This network object holds only Matchmaking and a connector told to connect at once.
            // MultiplayerHost.Network also adds the lobby client and the network manager. The two
            // frames let the connection come up before a code is entered.
            GameObject network = new GameObject("Network");
            network.AddComponent<Matchmaking>();
            network.AddComponent<NetworkConnector>().Connect();
            MultiplayerHost.Frames(2);
        }

        private void EnterCode(string code)
        {
            // Reactivated first because a finished join leaves the keypad hidden, as the first
            // test asserts.
            _keypad.gameObject.SetActive(true);
            foreach (char digit in code)
            {
                // Each digit goes as its own handler message, so "4711" sends OnBtn4Click,
                // OnBtn7Click, OnBtn1Click and OnBtn1Click. The start button then submits the
                // code, and three frames let the join or the room creation finish.
                MultiplayerHost.Click(_keypad, "OnBtn" + digit + "Click");
            }
            MultiplayerHost.Click(_keypad, "OnBtnStartPrivateGameClick");
            MultiplayerHost.Frames(3);
        }

        [Fact]
        public void TheCodeOfAFriendsGameJoinsIt()
        {
            OpenLobby();
            // The friend opens the room first, hidden and for two players, under the name derived
            // from the same code, so the lobby has a room to find.
            PhotonRemotePlayer friend = PhotonRemotePlayer.CreateRoom(Matchmaking.GetPrivateRoomName("4711"),
                new RoomOptions { MaxPlayers = 2, IsVisible = false }, "Friend", null);

            EnterCode("4711");

            Assert.True(PhotonNetwork.inRoom);
            Assert.Equal(Matchmaking.GetPrivateRoomName("4711"), PhotonNetwork.room.name);
            Assert.Equal(2, PhotonNetwork.room.playerCount);
            // The friend created the room and stays master client, and both popups are closed
            // after a successful join.
            Assert.Same(friend.Player, PhotonNetwork.masterClient);
            Assert.False(_keypad.gameObject.activeSelf);
            Assert.False(_message.gameObject.activeSelf);
        }

        [Fact]
        public void AWrongCodeFindsNothing_ShowsTheMessage_AndOpensAGameTheFriendJoinsByThatCode()
        {
            OpenLobby();
            PhotonRemotePlayer.CreateRoom(Matchmaking.GetPrivateRoomName("4711"), new RoomOptions { MaxPlayers = 2, IsVisible = false }, "Friend", null);

            // "4712" differs by one digit from the friend's "4711", so no room matches it.
            EnterCode("4712");

            Assert.True(_message.gameObject.activeSelf);
            string text = MultiplayerHost.Get<TextMesh>(_message, "_lblMessage").text;
            // The message must be the localized text for the not-found key.
            Assert.Equal(DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey(Matchmaking.PrivateGameNotFoundKey), text);
            // Finding nothing, the lobby opens a room of its own under the entered code, with this
            // player as master and alone in it.
            Assert.Equal(Matchmaking.GetPrivateRoomName("4712"), PhotonNetwork.room.name);
            Assert.True(PhotonNetwork.isMasterClient);
            Assert.Equal(1, PhotonNetwork.room.playerCount);

            // JoinRoom gives a remote player once it got in, and the count rising to 2 shows this
            // room takes a friend.
            Assert.NotNull(PhotonRemotePlayer.JoinRoom("Other", null));
            Assert.Equal(2, PhotonNetwork.room.playerCount);
        }

        [Fact]
        public void AfterADuelWon_BackInTheLobby_TheCodeOfAFriendsGameJoinsItAgain()
        {
            // Both are assigned by the scene callbacks when their scenes load and read afterwards.
            PopupChallengeView challenge = null;
            GameObject win = null;
            System.Action<string> map = DuelMap.Scene(() =>
            {
                win = ResultViewTests.ResultView(DuelResult.Won);
                win.AddComponent<ResultMultiplayerController>();
                // Made inactive so that _winView is set before the gamemode's components wake on
                // activation.
                GamemodeDuel duel = MultiplayerHost.Inactive<GamemodeDuel>("Gamemode");
                MultiplayerHost.Set(duel, "_winView", win);
                duel.gameObject.SetActive(true);
            });
            // Runs for every scene that loads, so each return to the Lobby rebuilds the keypad,
            // popups and full network object, and _keypad then points to the new keypad.
            MultiplayerHost.Start(name =>
            {
                map(name);
                if (name == "Lobby")
                {
                    _keypad = MultiplayerHost.Keypad(4);
                    _message = MultiplayerHost.ConfirmPopup();
                    challenge = MultiplayerHost.ChallengePopup();
                    MultiplayerHost.Network();
                }
            }).MissionSetting.Mission = typeof(ScorchedSparksMultiplayer);
            // SignIn throws if the player is not authenticated after three frames.
            MultiplayerHost.SignIn();
            DuelMap.PlayerPrefab();
            SceneLoader.LoadScene<Lobby>(false);
            MultiplayerHost.Frames(3);

            // A game by a code of his own, which a friend joins: accepted, it goes to the map, where the duel
            // starts and the friend leaves it.
            EnterCode("1234");
            Hashtable friendData = new Hashtable();
            // The friend joins carrying his player data as JSON under the "PD" key. Accepting the
            // challenge then sends both players to the map.
            friendData["PD"] = new PlayerData { Name = "Friend" }.ToJson();
            PhotonRemotePlayer friend = PhotonRemotePlayer.JoinRoom("Friend", friendData);
            MultiplayerHost.Click(challenge, "OnBtnAcceptClick");
            MultiplayerHost.Frames(2);
            // The friend's ready RPC goes through the dispatcher's photon view, then he leaves.
            // After three frames the duel has ended with the win view showing.
            friend.RPC(NetworkEventsDispatcher.Instance.photonView, "RpcPlayerReady", friend.Player.ID);
            friend.Leave();
            MultiplayerHost.Frames(3);
            Assert.True(win.activeSelf);

            MultiplayerHost.Click(win.GetComponent<ResultMultiplayerView>(), "OnBtnNextClick");
            MultiplayerHost.Frames(2);
            Assert.Equal("MultiplayerMapScene", SceneManager.GetActiveScene().name);
            // From the duel menu back to the lobby.
            SceneLoader.LoadScene<Lobby>(false);
            MultiplayerHost.Frames(3);

            // The same join as in the first test, now run against the lobby rebuilt after the
            // duel.
            PhotonRemotePlayer.CreateRoom(Matchmaking.GetPrivateRoomName("4711"), new RoomOptions { MaxPlayers = 2, IsVisible = false }, "Friend", null);
            EnterCode("4711");
            Assert.Equal(Matchmaking.GetPrivateRoomName("4711"), PhotonNetwork.room.name);
            Assert.Equal(2, PhotonNetwork.room.playerCount);
        }
    }
}
