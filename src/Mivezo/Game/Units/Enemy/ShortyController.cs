/*
 * Drives a Shorty enemy with the same state logic as the ScrapHeap controller: per-update
 * targeting followed by hiding or chasing, and patrolling or idling when no target is held.
 * Targets come from damage records when nothing is targeted, and otherwise from the nearest entry
 * of ViewArea.Items. Unlike ScrapHeap, it reads those items without refreshing the view area first
 * and without checking them for null. Next resumes patrolling after movement ends or after a chase
 * finishes without a target, and _nextRetarget throttles re-evaluation of a held target.
 */
using System;
using CytaVan.Core.Command;
using CytaVan.Core.State;
using Mivezo.Game.Units.Access;
using UnityEngine;
using Mivezo.Configuration;

namespace Mivezo.Game.Units.Enemy
{
    public class ShortyController : EnemyController
    {
        /// <summary>
        /// Zero at start, so the first update with a target retargets immediately.
        /// </summary>
        private float _nextRetarget;
        private float _retargetTimeDelay = 3.0f;

        public override EnemyType mEnemyType
        {
            get { return EnemyType.Shorty; }
        }

        protected override void OnStart()
        {
            base.OnStart();
            Patrol();
        }


        protected override void OnPlayerAreaExit(Transform item)
        {
            // Fleeing or dead units do not react to targets leaving.
            if (StateMachine.CurrentState is RunAwayState || StateMachine.CurrentState is DeathState) return;
            if (AttackTarget != null && AttackTarget.Equals(item))
            {
                // Saved before UpdateTarget can clear AttackTarget, so the unit can run at run
                // speed to the last position where the target was seen.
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
            // Prevents a second death transition and a second destroy command when the unit is
            // killed again.
            if (StateMachine.CurrentState is DeathState) return;
            StateMachine.ChangeState<DeathState>();
            GameObject.ExecuteOn<DestroyUnitCommand>(Transform, 0.2f);
        }

        public void OnHide()
        {
            if (StateMachine.CurrentState is DeathState || StateMachine.CurrentState is HideState) return;
            // Already chasing without cover does nothing, which keeps the per-update call from
            // restarting ChaseState.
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
                // Steps by a fixed 3 seconds from the old value, so it catches up over several
                // updates: at Time.time 7 from 0 it retargets three times (0, 3, 6) and then waits
                // for 9.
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
            // The last damager, then the biggest damager, is taken only when no target is held.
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

            // The nearest item wins by squared distance, and ties keep the earlier item.
            if (ViewArea.Items.Count > 1)
            {
                float targetDistance = Single.MaxValue;
                foreach (var item in ViewArea.Items)
                {
                    if (targetDistance > Vector3.SqrMagnitude(item.position - Transform.position))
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
            // Null when nothing is visible.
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
            // A held target leaves the state to the hide and chase logic.
            if (AttackTarget != null) return;
            // The move path comes first while its index is in range and it returns a next point;
            // otherwise the unit patrols along its patrol path or idles when there is none.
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
