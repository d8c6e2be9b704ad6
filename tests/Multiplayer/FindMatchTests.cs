/*
 * Covers the waiting side of a challenge. A signed-in player waits in a room named by his player
 * identifier, with the challenge popup hidden. When a foe joins with his data under the PD
 * property, the popup shows his name, rank and the accept view, and accepting loads the mission's
 * multiplayer scene.
 */
using ExitGames.Client.Photon;
using Mivezo.Configuration;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Lobby.Match;
using Mivezo.Scene.Multiplayer;
using Mivezo.UI.Multiplayer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Multiplayer
{
    [Collection("Engine")]
    public class FindMatchTests
    {
        [Fact]
        public void AFoeJoiningTheWaitingRoom_BringsTheChallengeWithHisData_AndAcceptingTakesThemToTheMap()
        {
            MultiplayerHost.Start().MissionSetting.Mission = typeof(ScorchedSparksMultiplayer);
            MultiplayerHost.SignIn();
            PopupChallengeView challenge = MultiplayerHost.ChallengePopup();
            NetworkManager network = MultiplayerHost.Network();
            MultiplayerHost.Frames(3);
            Assert.Equal(GameServiceContext.Instance.PlayerIdentifier(), PhotonNetwork.room.name);
            Assert.False(challenge.gameObject.activeSelf);

            PlayerData foe = new PlayerData { Name = "Foe", Rank = 7 };
            foe.AttackSlug = new PlayerDataSlug { Slug = SlugType.Infurnus, Level = 2 };
            Hashtable properties = new Hashtable();
            // The foe's data travels as JSON in his player properties, and the popup reads his
            // name and rank from it.
            properties["PD"] = foe.ToJson();
            PhotonRemotePlayer.JoinRoom("Foe", properties);

            Assert.True(challenge.gameObject.activeSelf);
            Assert.Equal("Foe", MultiplayerHost.Get<TextMesh>(challenge.PlayerInfo, "_playerName").text);
            Assert.Equal("7", MultiplayerHost.Get<TextMesh>(challenge.PlayerInfo, "_playerRank").text);
            Assert.True(MultiplayerHost.Get<GameObject>(challenge, "_acceptView").activeSelf);

            MultiplayerHost.Click(challenge, "OnBtnAcceptClick");
            MultiplayerHost.Frames(2);
            Assert.Equal("ScorchedSparksMultiplayer", SceneManager.GetActiveScene().name);
            // Unity's null check confirms the network manager still exists after the scene change.
            Assert.True(network != null);
        }
    }
}
