/*
 * Fires a slug in single-player duel mode. It spawns the slug prefab locally, points it at the
 * duel boss, puts the duel state machine into the slug fly state and gives the slug a duel ally
 * strategy. It then clears the controller's next slug, marks the slug unavailable and updates
 * mission statistics and the shoot counter. Unlike the base Fire, it does no marker targeting and
 * sets no velocity, target or speed coefficient on the slug.
 */
using UnityEngine;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Units.Slugs;
using CytaVan.Core;
using Mivezo.Game.Duel;
using Mivezo.Configuration;
using Mivezo.Game.Units.AreaTrigger;
using Mivezo.Game.Mission;
using Mivezo.Game.Units.Player;

namespace Mivezo.Game.Units.Player
{
    public class DuelFireCommand : FireCommand
    {
        public DuelFireCommand()
        {

        }

        #region implemented abstract members of FireCommand

        protected override void Fire()
        {
            // With no attack target nothing happens: the slug stays available and the counter is
            // unchanged.
            if (_controller.AttackTarget != null)
            {
                var slugPrefab = SpawnSlug(_slug.Type, GetShotPoint(), Quaternion.identity);

                slugPrefab.layer = LayerMask.NameToLayer("AllySlugLayer");
                slugPrefab.transform.LookAt(DuelManager.Instance.BossTransform.position);
                var controller = slugPrefab.GetComponent<SlugController>();
                // Here the state change comes before SetSlug and SetStrategy, the reverse of
                // NetDuelFireCommand's order.
                DuelManager.Instance.StateMachine.ChangeState<SlugFlyState>(controller);
                controller.SetSlug(_slug);

                int enemyLayer = LayerMask.NameToLayer("EnemyLayer");
                int neutralLayer = LayerMask.NameToLayer("NeutralLayer");

                controller.SetStrategy(new DuelAllySlugStrategy(controller, new int[] { enemyLayer, neutralLayer }, DuelManager.Instance.BossTransform));
                controller.Parent = _controller;

                _controller.Animator.SetTrigger("OnFire");

                _controller.PlaySlugShotSound(_slug.Type);
                _controller.SetNextSlug(SlugType.None);

                DuelManager.Instance.SlugSmoothFollow.SetTarget(slugPrefab.transform);
                DuelManager.Instance.AddAllySlug(controller);
                _slug.Available = false;

                MonoSingleton<MissionStatisticsController>.Instance.OnEliFire(_slug.Type);

                _controller.ShootCounter--;

            }
        }

        #endregion
    }
}
