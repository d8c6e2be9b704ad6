/*
 * Tests who settles a duel slug's hit. On the master client the local slug explodes once at the
 * foe and its flight ends, while on a client the same slug keeps flying and does not explode.
 * Connect starts the host and network and lets one frame pass. Each test then opens or joins a
 * two-player room from the side it tests, and only after that does FireAtFoe launch a slug and run
 * ten frames.
 */
using Mivezo;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Duel;
using Mivezo.Game.Units.Slugs;
using Mivezo.Game.Units.Slugs.Network;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    [Collection("Engine")]
    public class DuelSlugTests
    {
        private static void Connect()
        {
            MultiplayerHost.Start();
            new GameObject("Network").AddComponent<NetworkConnector>().Connect();
            MultiplayerHost.Frames(1);
        }

        // The local player's slug fired at the foe 5 units away, flying under the duel's slug state.
        private static SlugController FireAtFoe(out int explosions)
        {
            GameObject foe = new GameObject("Foe");
            foe.layer = LayerMask.NameToLayer("EnemyLayer");
            foe.transform.position = new Vector3(0f, 0f, 5f);
            SlugController slug = new GameObject("Slug").AddComponent<SlugController>();
            slug.SetSlug(new Slug(SlugType.Infurnus, 0));
            slug.SetStrategy(new NetLocalDuelSlugStrategy(slug, new[] { foe.layer }, foe.transform));
            DuelManager.Instance.StateMachine.ChangeState<SlugFlyState>(slug);
            // The handler keeps counting after the method returns, so explosions holds only the
            // count reached after the ten frames.
            int count = 0;
            slug.OnExplosionEvent += s => count++;
            MultiplayerHost.Frames(10);
            explosions = count;
            return slug;
        }

        [Fact]
        public void TheMastersSlugHitsTheFoeItReaches_AndItsFlightEnds()
        {
            Connect();
            PhotonNetwork.CreateRoom("duel", new RoomOptions { MaxPlayers = 2 }, null);
            MultiplayerHost.Frames(1);
            PhotonRemotePlayer.JoinRoom("Foe", null);
            // The room's creator is its master, so here the local side owns the hit.
            Assert.True(PhotonNetwork.isMasterClient);

            int explosions;
            SlugController slug = FireAtFoe(out explosions);

            Assert.Equal(1, explosions);
            // Unity's equality reports a destroyed object as null, so this checks that the
            // exploded slug was destroyed.
            Assert.True(slug == null);
            Assert.Null(DuelManager.Instance.StateMachine.CurrentState);
        }

        [Fact]
        public void AClientsSlugLeavesTheHitToTheMaster()
        {
            Connect();
            PhotonRemotePlayer.CreateRoom("duel", new RoomOptions { MaxPlayers = 2 }, "Host", null);
            PhotonNetwork.JoinRoom("duel");
            MultiplayerHost.Frames(1);
            Assert.False(PhotonNetwork.isMasterClient);

            int explosions;
            SlugController slug = FireAtFoe(out explosions);

            Assert.Equal(0, explosions);
            // The slug is still alive after ten frames, since the client leaves its hit to the
            // master.
            Assert.False(slug == null);
            Assert.IsType<SlugFlyState>(DuelManager.Instance.StateMachine.CurrentState);
        }
    }
}
