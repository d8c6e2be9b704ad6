/*
 * Runs one player shot as a MonoCommand on the shooter's object. OnStart reads the controller, the
 * slug and two optional arguments, registers the command as the controller's FireCommand and
 * schedules the shot 0.2 seconds ahead. Update fires once that time has passed and finishes the
 * command, and OnFinish clears the controller's reference. Fire picks a hit marker, spawns, aims
 * and configures the slug, then spends the slug and updates the controller's counters. Subclasses
 * override Fire, GetShotPoint or SpawnSlug to change parts of this path.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;
using CytaVan.Core;
using CytaVan.Core.Command;
using CytaVan.Utils;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Player;
using Mivezo.Game.Units.AreaTrigger;
using Mivezo.Game.Units.Slugs;
using CytaVan.Core.Sound;
using Mivezo.Game.Items;
using Mivezo.Utils;
using Mivezo.Game.Units.Player.Strategy;
using Mivezo.Game.Spawner;
using Mivezo.Domain.Game.Units.Boss;
using Mivezo.Game.Weapon;
using Mivezo.Game.Character;
using DG.Tweening;
using Mivezo.Domain.Game.Units.Player;
using Mivezo.Network.Core;
using Mivezo.Game.Mission;
using Mivezo.Network.Sync;

namespace Mivezo.Game.Units.Player
{
    public class FireCommand : MonoCommand<FireCommand>
    {
        protected PlayerController _controller;
        protected Slug _slug;
        protected Transform _target;
        /// <summary>
        /// Absolute Time.time after which Update fires, set to the start time plus 0.2 seconds.
        /// </summary>
        private float _fireTime;
        /// <summary>
        /// When true, the target comes from the controller's currently visible markers; when false,
        /// from the attack target's HitMarker.
        /// </summary>
        protected bool _checkVisibility = true;
        /// <summary>
        /// Multiplier copied onto the spawned slug's ProjectileSpeedCoef; it stays 1 unless args[3]
        /// supplies a float.
        /// </summary>
        protected float _projectileSpeedCoef = 1.0f;

        public FireCommand()
        {

        }

        #region implemented abstract members of MonoCommand

        protected override void OnStart(object[] args)
        {
            // args[0] and args[1] are required; args[2] must be a boxed bool and args[3] a boxed
            // float, because these casts unbox and throw on any other type. Example:
            // NetLocalDuelBehaviourStrategy passes controller, slug, false and 2f, which gives
            // targeting from the attack target and a speed coefficient of 2.
            _controller = (PlayerController)args[0];
            _slug = (Slug)args[1];

            if (args.Length > 2)
            {
                _checkVisibility = (bool)args[2];
            }

            if (args.Length > 3)
            {
                _projectileSpeedCoef = (float)args[3];
            }

            // Example: a command started at Time.time 10.0 fires on the first Update after 10.2.
            _fireTime = Time.time + 0.2f;
            // The controller holds this command from here until OnFinish clears it.
            _controller.FireCommand = this;
        }

        void Update()
        {
            if (_fireTime < Time.time)
            {
                Fire();
                // Finish runs right after Fire whether or not a slug was spawned, so each command
                // fires at most once.
                Finish(true);
            }
        }

        /// <summary>
        /// Returns null when visibility checking is on and no marker is visible; Fire then spawns
        /// nothing.
        /// </summary>
        protected virtual Transform GetTarget()
        {
            Transform target = null;

            if (_checkVisibility)
            {
                var markers = _controller.ViewArea.CurrentVisibleMarkers;

                if (markers != null && markers.Markers.Count != 0)
                {
                    target = markers.GetRandomMarker();
                } else
                {
                    return null;
                }
                target = markers.GetRandomMarker();
            }
            else
            {
                // This branch assumes AttackTarget carries a HitMarker component.
                var marker = _controller.AttackTarget.GetComponent<HitMarker>();
                target = marker.GetRandomMarker();
            }

            return target;
        }

        protected virtual Vector3 GetShotPoint()
        {
            if (_controller.ShotPoint != null)
            {
                return _controller.ShotPoint.position;
            }
            else
            {
                // Falls back to one unit above the controller's position when no shot point is
                // set.
                return _controller.Transform.position + Vector3.up;
            }
        }

        protected virtual void Fire()
        {
            if (_controller.AttackTarget != null)
            {

                // The target is picked at fire time, 0.2 seconds after start, so it reflects the
                // markers visible then.
                _target = GetTarget();

                if (_target != null)
                {
                    var shotPoint = GetShotPoint();
                    var slugPrefab = SpawnSlug(_slug.Type, shotPoint, Quaternion.identity);
                    // The direction is taken from the same shot point used for the spawn,
                    // including the fallback when there is no ShotPoint.
                    var dir = (_target.position - shotPoint).normalized;
                    slugPrefab.transform.rotation = Quaternion.LookRotation(dir);

                    slugPrefab.layer = LayerMask.NameToLayer("AllySlugLayer");
                    var controller = slugPrefab.GetComponent<SlugController>();
                    _controller.RealisedSlugs.Add(controller);
                    controller.SetVelocity(dir);
                    controller.SetSlug(_slug);

                    int enemyLayer = LayerMask.NameToLayer("EnemyLayer");
                    int neutralLayer = LayerMask.NameToLayer("NeutralLayer");
                    int passiveLayer = LayerMask.NameToLayer("PassiveLayer");

                    // Non-duel shots also take the passive layer, which both duel commands leave
                    // out.
                    controller.SetStrategy(new AllySlugStrategy(controller, new int[] { enemyLayer, neutralLayer, passiveLayer }));
                    controller.Parent = _controller;
                    controller.Target = _target;
                    controller.ProjectileSpeedCoef = _projectileSpeedCoef;

                    _controller.Animator.SetTrigger("OnFire");

                    _controller.PlaySlugShotSound(_slug.Type);
                    // After a shot the next slug is cleared and this slug is marked unavailable; a
                    // Flopper is sent straight back to reload.
                    _controller.SetNextSlug(SlugType.None);
                    _slug.Available = false;
                    if (_slug.Type == SlugType.Flopper)
                    {
                        _controller.ReloadSlug(_slug);
                    }

                    MonoSingleton<MissionStatisticsController>.Instance.OnEliFire(_slug.Type);

                    _controller.ShootCounter--;
                    // ShootCounter drops by one for each spawned slug, and UpdateNextFire runs
                    // only when a slug was actually spawned.
                    _controller.UpdateNextFire();

                }
            }
        }

        protected virtual GameObject SpawnSlug(SlugType slugType, Vector3 position, Quaternion rotation)
        {
            // Spawns locally from the factory's prefab for the slug type; NetDuelFireCommand
            // overrides this with a network spawn.
            GameObject prefab = GameFactory.GetSlugPrefab(slugType);
            return Instantiate(prefab, position, rotation) as GameObject;
        }

        protected override void OnFinish()
        {
            base.OnFinish();
            // Runs after base.OnFinish so the controller no longer points at a finished command.
            _controller.FireCommand = null;
        }

        #endregion
    }
}
