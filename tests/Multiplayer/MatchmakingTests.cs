/*
 * Exercises matchmaking from the player's own waiting room. A random match with no quick match
 * open creates a new quick-match room for the mission's map. The lobby's room list shows open
 * games but not hidden ones, and drops a foe's game once he leaves; trying to join that game then
 * brings the player back to his own room. WaitInOwnRoom publishes the player's data under PD,
 * connects and opens the room "me". Listed builds a foe's room options, exposing his data and,
 * when set, the quick-match flag to the lobby list.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Mivezo;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Lobby;
using Mivezo.Scene.Multiplayer;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    [Collection("Engine")]
    public class MatchmakingTests
    {
        private Matchmaking _matchmaking;
        private LobbyManager _lobby;

        // The lobby's network object, the player's data published as the network manager does, and his waiting
        // room open, as on reaching the master server.
        private void WaitInOwnRoom()
        {
            MultiplayerHost.Start().MissionSetting.Mission = typeof(ScorchedSparksMultiplayer);
            GameObject network = new GameObject("Network");
            _matchmaking = network.AddComponent<Matchmaking>();
            _lobby = network.AddComponent<LobbyManager>();
            Hashtable data = new Hashtable();
            // The player's data is published before connecting, and the quick-match room later
            // carries this same string as its owner data.
            data["PD"] = "{\"N\":\"Me\"}";
            PhotonNetwork.SetPlayerCustomProperties(data);
            network.AddComponent<NetworkConnector>().Connect();
            MultiplayerHost.Frames(1);
            ServerOptions.CreateRoom("me");
            MultiplayerHost.Frames(1);
            Assert.Equal("me", PhotonNetwork.room.name);
        }

        private static RoomOptions Listed(bool quickMatch, bool visible)
        {
            RoomOptions options = new RoomOptions { MaxPlayers = 2, IsVisible = visible };
            options.CustomRoomProperties = new Hashtable();
            options.CustomRoomProperties[ServerOptions.OwnerDataKey] = "{\"N\":\"Foe\"}";
            if (quickMatch)
            {
                options.CustomRoomProperties[ServerOptions.QuickMatchKey] = true;
            }
            options.CustomRoomPropertiesForLobby = new[] { ServerOptions.OwnerDataKey, ServerOptions.QuickMatchKey };
            return options;
        }

        [Fact]
        public void WithNoQuickMatchWaiting_ThePlayerOpensOne_ForTheMapOfHisMission()
        {
            WaitInOwnRoom();
            // The foe's room is visible but has no quick-match flag, so random matchmaking does
            // not join it.
            PhotonRemotePlayer.CreateRoom("foe", Listed(false, true), "Foe", null);

            _matchmaking.StartMatchmaking(MatchmakingType.Random, null);
            MultiplayerHost.Frames(4);

            Room room = PhotonNetwork.room;
            Assert.NotEqual("foe", room.name);
            Assert.True(PhotonNetwork.isMasterClient);
            Assert.Equal(true, room.customProperties[ServerOptions.QuickMatchKey]);
            Assert.Equal("ScorchedSparksMultiplayer", room.customProperties[ServerOptions.MapKey]);
            Assert.Equal("{\"N\":\"Me\"}", room.customProperties[ServerOptions.OwnerDataKey]);
        }

        [Fact]
        public void TheLobbyListsTheOpenGames_AndAFoesGameGoneTakesThePlayerBackToHisRoom()
        {
            WaitInOwnRoom();
            Dictionary<string, RoomInfo> listed = null;
            // Each update replaces listed with a copy of the rooms given, so it holds the last
            // list received.
            _lobby.updateRoomsListAction += rooms => listed = new Dictionary<string, RoomInfo>(rooms);
            _lobby.Connect();
            PhotonRemotePlayer foe = PhotonRemotePlayer.CreateRoom("foe", Listed(false, true), "Foe", null);
            // This room has IsVisible false, so it must stay out of the list.
            PhotonRemotePlayer.CreateRoom("private", Listed(false, false), "Friend", null);
            MultiplayerHost.Frames(3);

            // The sorted set makes the check independent of list order; the player's own room
            // appears and the hidden one does not.
            Assert.Equal(new[] { "foe", "me" }, new SortedSet<string>(listed.Keys));
            RoomInfo foesGame = listed["foe"];
            Assert.Equal("{\"N\":\"Foe\"}", foesGame.CustomProperties[ServerOptions.OwnerDataKey]);

            foe.Leave();
            // OneVsOne matchmaking aims at the foe's room, which no longer exists after he left.
            _matchmaking.StartMatchmaking(MatchmakingType.OneVsOne, foesGame);
            MultiplayerHost.Frames(4);

            Assert.Equal("me", PhotonNetwork.room.name);
            Assert.False(_matchmaking.IsMatchmakingStarted);
            Assert.False(listed.ContainsKey("foe"));
        }
    }
}
