/*
 * Tests the lobby: waiting foes are listed as match items, playing one joins his room, and a quick
 * match joins a room flagged for it and loads its map. That quick match also brings the player's
 * fighter, so the duel can start with the foe as boss. OpenLobby builds the lobby scene by hand:
 * it signs in, adds the challenge popup and network manager, and turns the match item resource
 * into a prefab. It then wires the lobby, its foes panel, two tabs and two scroll lists into their
 * private fields by name. FoeWaits has a remote player create a waiting room whose properties show
 * in the lobby's room list.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Events;
using Mivezo.Multiplayer.Lobby;
using Mivezo.Multiplayer.Lobby.Match;
using Mivezo.Multiplayer.Player;
using Mivezo.Scene.Multiplayer;
using Mivezo.UI;
using Mivezo.UI.Game;
using Mivezo.UI.Multiplayer;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Multiplayer
{
    [Collection("Engine")]
    public class LobbyTests
    {
        private LobbyView _lobby;
        private tk2dUIScrollableArea _allFoes;

        private static TabIconController Tab(Component parent, string name)
        {
            TabIconController tab = MultiplayerHost.Child<TabIconController>(parent, name);
            tab.gameObject.AddComponent<TabIconView>();
            return tab;
        }

        private static tk2dUIScrollableArea List(Component parent, string name)
        {
            tk2dUIScrollableArea list = MultiplayerHost.Child<tk2dUIScrollableArea>(parent, name);
            // Match items are placed under the list's Content child, whose children the tests
            // count.
            list.contentContainer = MultiplayerHost.ChildObject(list, "Content");
            return list;
        }

        // The lobby scene: the network object, the challenge popup, and the lobby screen with its foes panel,
        // whose match items come from their prefab.
        private void OpenLobby(System.Action<string> fillScene = null)
        {
            // When fillScene is given, it goes to the host's start so a test can add objects to
            // the scene; the duel test uses it to add the game mode.
            MultiplayerHost.Start(fillScene).MissionSetting.Mission = typeof(ScorchedSparksMultiplayer);
            MultiplayerHost.SignIn();
            MultiplayerHost.ChallengePopup();
            NetworkManager network = MultiplayerHost.Network();

            // The match item's prefab, as the game's resources hold it.
            GameObject prefab = Resources.Load<GameObject>("Prefabs/UI/Multiplayer/MatchItem");
            // The loaded resource is changed in place, made active and given a player card view
            // and a controller, and the panel gets that controller as its match item prefab.
            prefab.SetActive(true);
            MatchItemView item = MultiplayerHost.PlayerCard(prefab.AddComponent<MatchItemView>());
            MatchItemController itemPrefab = item.gameObject.AddComponent<MatchItemController>();

            _lobby = MultiplayerHost.Inactive<LobbyView>("Lobby");
            _lobby.gameObject.AddComponent<LobbyController>();
            FoesPanelView foes = MultiplayerHost.Child<FoesPanelView>(_lobby, "Foes");
            _allFoes = List(foes, "All");
            // The All list is both the first scroll area and the one shown, and the foes' match
            // items appear in it.
            MultiplayerHost.Set(foes, "_scrollAreas", new[] { _allFoes, List(foes, "Friends") });
            MultiplayerHost.Set(foes, "tabButtons", new[] { Tab(foes, "TabAll"), Tab(foes, "TabFriends") });
            MultiplayerHost.Set(foes, "_scrollArea", _allFoes);
            FoesPanelController panel = foes.gameObject.AddComponent<FoesPanelController>();
            MultiplayerHost.Set(panel, "_matchItemPrefab", itemPrefab);
            MultiplayerHost.Set(_lobby, "_foesPanelController", panel);
            MultiplayerHost.Set(_lobby, "_lobbyManager", network.GetComponent<LobbyManager>());
            _lobby.gameObject.SetActive(true);
        }

        private static PhotonRemotePlayer FoeWaits(string room, string name, bool quickMatch)
        {
            RoomOptions options = new RoomOptions { MaxPlayers = 2 };
            options.CustomRoomProperties = new Hashtable();
            options.CustomRoomProperties[ServerOptions.OwnerDataKey] = new PlayerData { Name = name, Rank = 3 }.ToJson();
            options.CustomRoomProperties[ServerOptions.MapKey] = "ScorchedSparksMultiplayer";
            if (quickMatch)
            {
                options.CustomRoomProperties[ServerOptions.QuickMatchKey] = true;
            }
            // Photon sends only the keys named here with the room list to players in the lobby, so
            // the lobby can read the owner, map and quick-match flag without joining.
            options.CustomRoomPropertiesForLobby = new[] { ServerOptions.OwnerDataKey, ServerOptions.MapKey, ServerOptions.QuickMatchKey };
            // The foe creates the room, so he is its master, which the first test checks after
            // joining.
            return PhotonRemotePlayer.CreateRoom(room, options, name, null);
        }

        [Fact]
        public void TheLobbyListsTheWaitingFoes_AndPlayingOneJoinsHisRoom()
        {
            OpenLobby();
            MultiplayerHost.Frames(3);
            PhotonRemotePlayer foe = FoeWaits("foe-id", "Rusty", false);
            MultiplayerHost.Frames(2);

            // The player's own waiting room is not offered.
            Transform listed = _allFoes.contentContainer.transform;
            Assert.Equal(1, listed.childCount);
            MatchItemView item = listed.GetChild(0).GetComponent<MatchItemView>();
            Assert.Equal("Rusty", MultiplayerHost.Get<TextMesh>(item, "_playerName").text);

            MultiplayerHost.Click(item, "OnBtnPlayClick");
            MultiplayerHost.Frames(3);
            Assert.Equal("foe-id", PhotonNetwork.room.name);
            Assert.Same(foe.Player, PhotonNetwork.masterClient);
        }

        [Fact]
        public void AQuickMatchFromTheLobby_JoinsOneThatWaits_AndGoesToItsMap()
        {
            OpenLobby();
            MultiplayerHost.Frames(3);
            // The quick-match flag marks this room as one that a quick match may join.
            FoeWaits("quick", "Pebble", true);

            MultiplayerHost.Click(_lobby, "OnBtnQuickMatchClick");
            MultiplayerHost.Frames(4);

            Assert.Equal("ScorchedSparksMultiplayer", SceneManager.GetActiveScene().name);
            Assert.Equal("quick", PhotonNetwork.room.name);
        }

        [Fact]
        public void AQuickMatch_BringsThePlayersFighterToTheMap_AndTheDuelStartsWithTheFoeAsTheBoss()
        {
            GamemodeDuel duel = null;
            OpenLobby(DuelMap.Scene(() => duel = new GameObject("Gamemode").AddComponent<GamemodeDuel>()));
            DuelMap.PlayerPrefab();
            MultiplayerHost.Frames(3);
            PhotonRemotePlayer foe = FoeWaits("quick", "Pebble", true);

            MultiplayerHost.Click(_lobby, "OnBtnQuickMatchClick");
            MultiplayerHost.Frames(4);

            // The foe, master of his room, gets the player's fighter and hears him ready; his own fighter comes,
            // he reports ready and starts the duel.
            Assert.Contains(foe.ReceivedInstantiations, i => i.PrefabName == NetworkPlayerRoot.PrefabName);
            Assert.Contains(foe.ReceivedRpcs, r => r.Method == "RpcPlayerReady" && (int)r.Parameters[0] == PhotonNetwork.player.ID);
            PhotonView events = NetworkEventsDispatcher.Instance.photonView;
            GameObject foeFighter = foe.Instantiate(NetworkPlayerRoot.PrefabName, new Vector3(0f, 0f, 10f), Quaternion.Euler(0f, 180f, 0f),
                new object[] { JsonConvert.SerializeObject(new Humanoid(new HumanoidLevels { Health = 80f })) });
            foe.RPC(events, "RpcPlayerReady", foe.Player.ID);
            foe.RPC(events, "RpcDuelStart", PhotonNetwork.time + 5.0);
            // The start time is 5 s ahead and 51 frames run past it, so the duel clock has begun
            // and TimeLeft is below 120.
            MultiplayerHost.Frames(51);

            Assert.True(duel.TimeLeft < 120f);
            // The foe's fighter model, sent as JSON, becomes the game model's boss.
            Assert.Same(foeFighter.GetComponent<NetworkPlayerRoot>().Model, Object.FindObjectOfType<GameController>().Model.Boss);
        }
    }
}
