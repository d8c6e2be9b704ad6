/*
 * Plays a duel from the master's side against a foe whose network traffic is scripted. The foe's
 * fighter arrives as the game's boss and each player targets the other. The player's shots and
 * slugs go out to the foe, while the foe's moves, shots and slugs act here, and his leaving ends
 * the duel as the player's win. OpenDuel builds the duel scene, opens a two-player room, lets the
 * foe join and readies the slug prefabs. It then loads the map and has the foe instantiate his
 * fighter ten units ahead, facing the player, with his model serialized as instantiation data.
 * FramesUntil lets tests wait for conditions that take an unknown number of frames.
 */
using System.Linq;
using Mivezo;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Duel;
using Mivezo.Game.Units.NetPlayer;
using Mivezo.Game.Units.Player.Strategy;
using Mivezo.Game.Units.Slugs;
using Mivezo.Game.Units.Slugs.Network;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Events;
using Mivezo.Multiplayer.Player;
using Mivezo.Scene.Multiplayer;
using Mivezo.UI.Game;
using Mivezo.UI.Game.Camera;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    [Collection("Engine")]
    public class DuelTests
    {
        private PhotonRemotePlayer _foe;
        private NetworkPlayerRoot _player;
        private NetworkPlayerRoot _foePlayer;

        // The Flopper, which the duel fires straight and only on this side, from the game's resources.
        private static void FlopperPrefab()
        {
            GameObject flopper = Resources.Load<GameObject>("Prefabs/Game/Slugs/Flopper");
            // The loaded prefab is changed in place: it is made active and given a collider and a
            // slug controller before the duel uses it.
            flopper.SetActive(true);
            flopper.AddComponent<SphereCollider>();
            flopper.AddComponent<SlugController>();
        }

        // A slug's network prefab, by the slug's name.
        private static void SlugPrefab(SlugType type)
        {
            GameObject slug = Resources.Load<GameObject>("Prefabs/Multiplayer/Slugs/" + type);
            slug.SetActive(true);
            slug.AddComponent<PhotonView>();
            slug.AddComponent<SphereCollider>();
            slug.AddComponent<SlugController>();
            slug.AddComponent<NetSlugController>();
            // The prefab is cached under the slug type's name, the same string the foe
            // instantiates it by, such as Infurnus.
            PhotonNetwork.PrefabCache[type.ToString()] = slug;
        }

        // The duel map of the master: both players on it, each the other's target.
        private void OpenDuel()
        {
            MultiplayerHost.Start(DuelMap.Scene(() =>
            {
                DuelManager duel = MultiplayerHost.Inactive<DuelManager>("Duel");
                MultiplayerHost.Set(duel, "_slugSmoothFollow", new GameObject("DuelCamera").AddComponent<SlugSmoothFollow>());
                duel.gameObject.SetActive(true);
            })).MissionSetting.Mission = typeof(ScorchedSparksMultiplayer);
            new GameObject("Network").AddComponent<NetworkConnector>().Connect();
            MultiplayerHost.Frames(1);
            PhotonNetwork.CreateRoom("duel", new RoomOptions { MaxPlayers = 2 }, null);
            MultiplayerHost.Frames(1);
            _foe = PhotonRemotePlayer.JoinRoom("Foe", null);
            SlugPrefab(SlugType.Infurnus);
            FlopperPrefab();
            DuelMap.Load();

            // Single throws unless exactly one root belongs to the local player.
            _player = Object.FindObjectsOfType<NetworkPlayerRoot>().Single(root => root.IsLocalPlayer);
            Humanoid foeModel = new Humanoid(new HumanoidLevels { Health = 80f, RunSpeed = 4f });
            foeModel.AddSlug(new Slug(SlugType.Infurnus, 1));
            // The foe's model travels as JSON in the instantiation data, and his copy here is
            // built from it, as the later health check of 80 shows.
            GameObject foe = _foe.Instantiate(NetworkPlayerRoot.PrefabName, new Vector3(0f, 0f, 10f), Quaternion.Euler(0f, 180f, 0f),
                new object[] { JsonConvert.SerializeObject(foeModel) });
            _foePlayer = foe.GetComponent<NetworkPlayerRoot>();
            // Two frames pass before the tests read the roots.
            MultiplayerHost.Frames(2);
        }

        private static void FramesUntil(System.Func<bool> condition)
        {
            // At most 60 frames pass, and the loop stops as soon as the condition holds; the
            // assert after it fails the test if the condition never held. For example, a condition
            // that turns true after 3 frames ends the wait at frame 3.
            for (int frame = 0; frame < 60 && !condition(); frame++)
            {
                MultiplayerHost.Frames(1);
            }
            Assert.True(condition());
        }

        [Fact]
        public void TheFoeArrivesAsTheBoss_TheTwoFaceEachOther()
        {
            OpenDuel();
            Assert.True(_player.IsLocalPlayer);
            Assert.False(_foePlayer.IsLocalPlayer);
            Assert.Equal(80f, _foePlayer.Model.Health);
            Assert.Same(_foePlayer.Model, Object.FindObjectOfType<GameController>().Model.Boss);
            Assert.Same(_foePlayer.Player.transform, _player.Player.AttackTarget);
            Assert.Same(_player.Player.transform, _foePlayer.Player.AttackTarget);
        }

        [Fact]
        public void ThePlayersShotGoesToTheFoe_AndTheFoesMovesAndShotsAct()
        {
            OpenDuel();
            PhotonView foeView = _foePlayer.photonView;

            // The blaster loads and fires its first Flopper; between two shots the player chooses his attack
            // slug, which flies at the foe.
            NetPlayerController player = _player.Player;
            FramesUntil(() => player.ShootCounter == 2 && player.FireCommand == null && player.NextSlug != null);
            player.OnUseSlug(SlugType.Infurnus);
            FramesUntil(() => _foe.ReceivedInstantiations.Any(i => i.PrefabName == "Infurnus"));
            PhotonRemotePlayer.Instantiation slug = _foe.ReceivedInstantiations.Single(i => i.PrefabName == "Infurnus");
            // The instantiation data is the shooter's view ID followed by the slug type as an int.
            Assert.Equal(new object[] { _player.photonView.viewID, (int)SlugType.Infurnus }, slug.Data);
            PhotonRemotePlayer.Rpc shot = _foe.ReceivedRpcs.Single(r => r.Method == "RpcSlugShot");
            Assert.Equal(_player.photonView.viewID, shot.ViewID);
            Assert.Equal((int)SlugType.Infurnus, shot.Parameters[0]);
            Assert.IsType<SlugFlyState>(DuelManager.Instance.StateMachine.CurrentState);

            // The foe walks along his line: his copy follows at his speed.
            BaseSplineInputStrategy foeLine = (BaseSplineInputStrategy)_foePlayer.Player.InputStrategy;
            _foe.Send(foeView, 80f, 0.9f, 0.5f);
            MultiplayerHost.Frames(4);
            // The check allows 0.01 either side of 0.7 rather than an exact value.
            Assert.InRange(foeLine.CurrentParam, 0.69f, 0.71f);

            // The foe fires: his shot plays here, and his slug flies at the player as the foe's.
            _foe.RPC(foeView, "RpcSlugShot", (int)SlugType.Infurnus);
            // The RPC acts at once: the foe's fire command is set before any frame passes.
            Assert.IsType<NetDuelFireCommand>(_foePlayer.Player.FireCommand);
            GameObject foeSlug = _foe.Instantiate("Infurnus", new Vector3(0f, 1f, 9f), Quaternion.identity,
                new object[] { foeView.viewID, (int)SlugType.Infurnus });
            MultiplayerHost.Frames(1);
            // The foe's slug goes on the enemy slug layer and is driven by the remote strategy,
            // not the local one.
            Assert.Equal(LayerMask.NameToLayer("EnemySlugLayer"), foeSlug.layer);
            Assert.IsType<NetRemoteDuelSlugStrategy>(foeSlug.GetComponent<SlugController>().Strategy);
        }

        [Fact]
        public void TheFoeLeaving_EndsTheDuelWonByThePlayer_WhoLeavesTheDuelsRoom()
        {
            OpenDuel();
            MultiplayerHost.SignIn();
            MultiplayerHost.ChallengePopup();
            MultiplayerHost.Network();
            GamemodeDuel duel = MultiplayerHost.Inactive<GamemodeDuel>("Gamemode");
            GameObject win = new GameObject("Win");
            win.SetActive(false);
            MultiplayerHost.Set(duel, "_winView", win);
            duel.gameObject.SetActive(true);
            // The foe's side reports his player ready, as the player's own root did on arriving.
            _foe.RPC(NetworkEventsDispatcher.Instance.photonView, "RpcPlayerReady", _foe.Player.ID);
            MultiplayerHost.Frames(60);
            // A time left under 120 shows the duel clock is running before the foe leaves.
            Assert.True(duel.TimeLeft < 120f);

            _foe.Leave();
            MultiplayerHost.Frames(3);

            Assert.True(win.activeSelf);
            // Unity's null check shows the foe's fighter was destroyed when he left.
            Assert.True(_foePlayer == null);
            Assert.NotEqual("duel", PhotonNetwork.room.name);
        }
    }
}
