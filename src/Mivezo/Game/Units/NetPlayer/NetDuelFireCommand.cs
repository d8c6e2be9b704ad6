/*
 * Fires a duel slug for a networked player, and what it does depends on whether the controller
 * belongs to the local client. On the local side the slug is spawned through the network, pointed
 * at the duel boss and given a network slug strategy. The duel state machine then moves into its
 * fly state, and the controller's shot event is raised. On the remote side only the fire animation
 * and sound play. Fire needs the controller and slug that the base FireCommand's OnStart stores.
 */
using UnityEngine;
using System;
using CytaVan.Core;
using Mivezo.Game.Units.Player;
using Mivezo.Game.Duel;
using Mivezo.Configuration;
using CytaVan.Core.Command;
using Mivezo.Game.Units.Slugs;
using Mivezo.Game.Units.Slugs.Network;
using Mivezo.Game.Units.NetPlayer.Strategy;
using Mivezo.App;
using Mivezo.Game.Mission;


namespace Mivezo.Game.Units.NetPlayer
{
    public class NetDuelFireCommand : DuelFireCommand
    {
        public NetDuelFireCommand()
        {

        }

        #region implemented abstract members of FireCommand


        protected override void Fire()
        {
            // The cast assumes the controller is a NetPlayerController; any other PlayerController
            // gives null, and reading IsLocal then throws.
            var netController = _controller as NetPlayerController;

            if (netController.IsLocal)
            {
                LocalFire();
            }
            else
            {
                RemoteFire();
            }
        }

        void LocalFire()
        {
            // With no attack target nothing is spawned, so the slug stays available and the next
            // slug is not cleared.
            if (_controller.AttackTarget != null)
            {
                var slugPrefab = SpawnSlug(_slug.Type, GetShotPoint(), Quaternion.identity);

                slugPrefab.layer = LayerMask.NameToLayer("AllySlugLayer");
                slugPrefab.transform.LookAt(DuelManager.Instance.BossTransform.position);
                var controller = slugPrefab.GetComponent<SlugController>();
                controller.SetSlug(_slug);

                int enemyLayer = LayerMask.NameToLayer("EnemyLayer");
                int neutralLayer = LayerMask.NameToLayer("NeutralLayer");

                controller.SetStrategy(new NetLocalDuelSlugStrategy(controller, new int[] { enemyLayer, neutralLayer }, DuelManager.Instance.BossTransform));
                controller.Parent = _controller;

                _controller.Animator.SetTrigger("OnFire");

                _controller.PlaySlugShotSound(_slug.Type);
                _controller.SetNextSlug(SlugType.None);

                // Unlike DuelFireCommand, the state change comes after SetSlug and the strategy
                // setup, and this path changes neither mission statistics nor ShootCounter.
                DuelManager.Instance.StateMachine.ChangeState<SlugFlyState>(controller);
                DuelManager.Instance.SlugSmoothFollow.SetTarget(slugPrefab.transform);
                DuelManager.Instance.AddAllySlug(controller);
                _slug.Available = false;

                var netPlayerController = _controller as NetPlayerController;
                // Raises OnSlugShotEvent with the slug type so subscribers learn of the local
                // shot.
                netPlayerController.RiseFireEvent(_slug.Type);
            }
        }

        void RemoteFire()
        {
            _controller.Animator.SetTrigger("OnFire");
            _controller.PlaySlugShotSound(_slug.Type);
        }

        protected override GameObject SpawnSlug(SlugType slugType, Vector3 position, Quaternion rotation)
        {
            var controller = _controller as NetPlayerController;
            int viewID = controller.NetworkRoot.photonView.viewID;

            // Spawns by resource name, which is the slug type's name, in group 0, with the owner's
            // view ID and the slug type as an int for instantiation data.
            return PhotonNetwork.Instantiate(slugType.ToString(), position, rotation, 0, new object[] { viewID, (int)slugType });
        }

        #endregion
    }
}
