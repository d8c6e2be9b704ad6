/*
 * Drives a ScrapHeap enemy through a state machine: each update picks an attack target, then
 * either hides or chases it, and with no target it falls back to its move path, its patrol path or
 * idling. Target choice favours recent damage sources when nothing is targeted, and otherwise
 * takes the nearest unit in the view area. Next receives each finished state and resumes
 * patrolling after movement ends or after a chase that has lost its target. _nextRetarget carries
 * over between updates and limits how often a held target is re-evaluated.
 */
using System;
using CytaVan.Core.Command;
using CytaVan.Core.State;
using Mivezo.Game.Units.Access;
using UnityEngine;
using Mivezo.Configuration;

namespace Mivezo.Game.Units.Enemy
{
    [Serializable]
    public class ScrapHeapController : EnemyController
    {
        /// <summary>
        /// Time after which a held target is re-evaluated; it starts at zero, so the first update
        /// holding a target retargets at once.
        /// </summary>
        private float _nextRetarget;
        private float _retargetTimeDelay = 3.0f;

        public override EnemyType mEnemyType
        {
            get { return EnemyType.ScrapHeap; }
        }

        protected override void OnStart()
        {
            base.OnStart();
            Patrol();
        }


        protected override void OnPlayerAreaExit(Transform item)
        {
            // Fleeing or dead units ignore targets leaving the area.
            if (StateMachine.CurrentState is RunAwayState || StateMachine.CurrentState is DeathState) return;
            if (AttackTarget != null && AttackTarget.Equals(item))
            {
                // Read before retargeting, because UpdateTarget may clear AttackTarget; if it
                // does, the unit runs to where the target was last seen.
                var prevTarget = AttackTarget.position;
                UpdateTarget();
                if (AttackTarget == null)
                {
                    StateMachine.ChangeState<MoveState>(prevTarget, Model.RunSpeed);
                }
            }
        }

        public override void OnKilled()
        {
            base.OnKilled();
            // Stops a repeated kill from re-entering DeathState or scheduling a second destroy
            // command 0.2 seconds later.
            if (StateMachine.CurrentState is DeathState) return;
            StateMachine.ChangeState<DeathState>();
            GameObject.ExecuteOn<DestroyUnitCommand>(Transform, 0.2f);
        }

        public void OnHide()
        {
            if (StateMachine.CurrentState is DeathState || StateMachine.CurrentState is HideState) return;
            // A unit that is already chasing and has no cover is left alone, so calling this on
            // every update does not restart the chase.
            if (!CanHide() && !(StateMachine.CurrentState is ChaseState))
            {
                StateMachine.ChangeState<ChaseState>(AttackTarget, Model, MoveToWarPointChance, WaitInWarPointTime);
                return;
            }
            if (CanHide())
            {
                StateMachine.ChangeState<HideState>(_hideTime);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (Model.IsDead()) return;
            if (StateMachine.CurrentState is HideState || StateMachine.CurrentState is RunAwayState) return;
            if (AttackTarget == null)
            {
                UpdateTarget();
            }
            else if (_nextRetarget < Time.time)
            {
                UpdateTarget();
                // Advances from its own previous value, not from Time.time, so after a gap it
                // retargets on several consecutive updates: from 0 at Time.time 10 it fires four
                // times (0, 3, 6, 9) and then waits for 12.
                _nextRetarget = _nextRetarget + _retargetTimeDelay;
            }
            if (AttackTarget != null)
            {
                OnHide();
            }
        }

        private Transform ChooseTarget()
        {
            Transform target = null;
            // Damage sources are checked only when nothing is targeted, and the last damager takes
            // precedence over the biggest one.
            if (AttackTarget == null)
            {
                if (DamageSystem.UnitLastDamage != null)
                {
                    target = DamageSystem.UnitLastDamage;
                    return target;
                }
                if (DamageSystem.UnitMaxDamage != null)
                {
                    target = DamageSystem.UnitMaxDamage;
                    return target;
                }
            }
            // Refreshes the visible items before they are counted and compared.
            ViewArea.UpdateTargets();
            if (ViewArea.Items.Count > 1)
            {
                float targetDistance = Single.MaxValue;
                foreach (var item in ViewArea.Items)
                {
                    // Squared distances order items the same way as real distances without a
                    // square root; the strict comparison keeps the first of equally near items.
                    if (item != null && Transform != null && targetDistance > Vector3.SqrMagnitude(item.position - Transform.position))
                    {
                        targetDistance = Vector3.SqrMagnitude(item.position - Transform.position);
                        target = item;
                    }
                }
                return target;
            }
            if (ViewArea.Items.Count == 1)
            {
                target = ViewArea.Items[0];
                return target;
            }
            // Null when the view area is empty.
            return target;
        }

        private void UpdateTarget()
        {
            var target = ChooseTarget();
            if (target != AttackTarget)
            {
                AttackTarget = target;
            }
        }

        public override void Next(MonoState previousState)
        {
            if (previousState is MoveState || previousState is MovePathState)
            {
                Patrol();
            }
            if (previousState is ChaseState && AttackTarget == null)
            {
                Patrol();
            }
        }

        public void Patrol()
        {
            // While a target is held, the hide and chase logic owns the state.
            if (AttackTarget != null) return;
            // The move path wins while its index is in range and it yields a next point; otherwise
            // the unit patrols if it has a patrol path and idles if it does not.
            if (MovePath != null && MovePathIndex < MovePath.GetPointCount())
            {
                var checkPoint = MovePath.GetNextPoint(MovePathIndex);
                if (checkPoint != null)
                {
                    StateMachine.ChangeState<MovePathState>();
                    return;
                }
            }
            if (PatrolPath == null)
            {
                StateMachine.ChangeState<IdleState>();
            }
            else
            {
                StateMachine.ChangeState<PatrolState>();
            }
        }
    }
}
