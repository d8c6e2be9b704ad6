/*
 * Checks movement sync for networked objects. A foe's copy moves toward the position he sends, at
 * the speed he sends, and the player's own object streams its position and speed to the foe.
 * OpenDuel opens a two-player room with the foe in it. It also caches an inactive prefab whose
 * PhotonView observes a NetworkTransformSync that moves the prefab's own transform.
 */
using System.Collections.Generic;
using Mivezo;
using Mivezo.Multiplayer.Network;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    [Collection("Engine")]
    public class MovementSyncTests
    {
        private PhotonRemotePlayer _foe;

        // A duel room with the foe in it, and a network prefab that syncs its transform, as the game caches it.
        private void OpenDuel()
        {
            MultiplayerHost.Start();
            new GameObject("Network").AddComponent<NetworkConnector>().Connect();
            MultiplayerHost.Frames(1);
            PhotonNetwork.CreateRoom("duel", new RoomOptions { MaxPlayers = 2 }, null);
            MultiplayerHost.Frames(1);
            _foe = PhotonRemotePlayer.JoinRoom("Foe", null);

            GameObject prefab = new GameObject("Mover");
            prefab.SetActive(false);
            PhotonView view = prefab.AddComponent<PhotonView>();
            NetworkTransformSync sync = prefab.AddComponent<NetworkTransformSync>();
            MultiplayerHost.Set(sync, "_target", prefab.transform);
            view.ObservedComponents = new List<Component> { sync };
            PhotonNetwork.PrefabCache["Mover"] = prefab;
        }

        [Fact]
        public void TheFoesMovesArrive_AndItsCopyFollowsThem()
        {
            OpenDuel();
            GameObject copy = _foe.Instantiate("Mover", Vector3.zero, Quaternion.identity, null);
            PhotonView view = copy.GetComponent<PhotonView>();
            Assert.False(view.isMine);

            // The foe sends a target 10 units along x, a speed of 5 and a turn to 90 degrees.
            _foe.Send(view, new Vector3(10f, 0f, 0f), 5f, Quaternion.Euler(0f, 90f, 0f));
            MultiplayerHost.Frames(10);

            // At the foe's speed of 5 a second, one second takes the copy 5 units towards him.
            Assert.Equal(5f, copy.transform.position.x, 2);
            Assert.Equal(0f, copy.transform.position.z, 3);
            // The turn is already complete, within a tolerance of 1 degree.
            Assert.Equal(90f, copy.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void ThePlayersOwnMovesGoToTheFoe()
        {
            OpenDuel();
            GameObject mine = PhotonNetwork.Instantiate("Mover", new Vector3(1f, 2f, 3f), Quaternion.identity, 0, null);
            PhotonView view = mine.GetComponent<PhotonView>();
            Assert.True(view.isMine);
            MultiplayerHost.Frames(1);

            // Moving one unit in z between two frames sets the speed that the foe receives.
            mine.transform.position = new Vector3(1f, 2f, 4f);
            MultiplayerHost.Frames(1);

            object[] sent = _foe.ReceivedStream(view);
            Assert.Equal(new Vector3(1f, 2f, 4f), (Vector3)sent[0]);
            // One unit in the frame's tenth of a second.
            Assert.Equal(10f, (float)sent[1], 3);
            // The foe received the instantiation exactly once.
            Assert.Equal("Mover", Assert.Single(_foe.ReceivedInstantiations).PrefabName);
        }
    }
}
