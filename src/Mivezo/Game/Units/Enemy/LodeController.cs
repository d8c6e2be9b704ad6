/*
 * Drives one Lode enemy through the state machine it inherits from EnemyController. OnStart puts
 * it on a path or a patrol. On each OnUpdate, unless hiding or running away, it refreshes
 * AttackTarget and lets OnHide turn a held target into hiding or a chase. With no target held,
 * ChooseTarget takes the damage record's latest, then heaviest, attacker; otherwise it takes the
 * closest unit in ViewArea. OnPlayerAreaExit and Next handle a lost target or an ended state by
 * moving to the last seen spot or calling Patrol.
 */
namespace Mivezo.Game.Units.Enemy
{
    using CytaVan.Core.Command;
    using CytaVan.Core.State;
    using Mivezo.Configuration;
    using UnityEngine;

    public class LodeController : EnemyController
    {
        public override EnemyType mEnemyType
        {
            get { return EnemyType.Lode; }
        }

        /// <summary>
        /// Time.time deadline for the periodic retarget. Its zero start makes the first check pass
        /// immediately, and each pass pushes it forward by _retargetTimeDelay.
        /// </summary>
        private float _nextRetarget;
        private float _retargetTimeDelay = 3.0f;

        protected override void OnStart()
        {
            base.OnStart();
            Patrol();
        }

        protected override void OnPlayerAreaExit(Transform item)
        {
            // While running away or dead, area exits change nothing.
            if (StateMachine.CurrentState is RunAwayState || StateMachine.CurrentState is DeathState)
                return;

            // Only the current target leaving matters. Its position is captured first because
            // UpdateTarget can null AttackTarget, and the unit then runs to that spot at run
            // speed.
            if (AttackTarget != null && AttackTarget.Equals(item))
            {
                var lastPos = AttackTarget.position;
                UpdateTarget();
                if (AttackTarget == null)
                {
                    StateMachine.ChangeState<MoveState>(lastPos, this.Model.RunSpeed);
                }
            }
        }

        public override void OnKilled()
        {
            // base.OnKilled runs on every kill. The guard stops only a second DeathState switch
            // and destroy command.
            base.OnKilled();

            if (StateMachine.CurrentState is DeathState)
                return;

            StateMachine.ChangeState<DeathState>();
            MonoCommand.ExecuteOn<DestroyUnitCommand>(GameObject, Transform, 0.2f);
        }

        public void OnHide()
        {
            if (StateMachine.CurrentState is DeathState || StateMachine.CurrentState is HideState)
                return;

            // Impossible hiding means chasing, unless a chase is already running. CanHide is
            // queried again below, and false there leaves the state as it is.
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

            if (Model.IsDead())
                return;

            // Without a target, a search runs on each update; with one, it waits for the deadline.
            // For example, with a deadline of 9.0 and Time.time 9.5, a retarget runs and the
            // deadline moves to 12.0.
            if (!(StateMachine.CurrentState is HideState || StateMachine.CurrentState is RunAwayState))
            {
                if (AttackTarget == null)
                {
                    UpdateTarget();
                }
                else
                {
                    if (_nextRetarget < Time.time)
                    {
                        UpdateTarget();
                        _nextRetarget += _retargetTimeDelay;
                    }
                }
                // A held target is passed to OnHide on every update; OnHide returns early while
                // hiding.
                if (AttackTarget != null)
                {
                    OnHide();
                    return;
                }
            }
        }

        private Transform ChooseTarget()
        {
            Transform target = null;
            // Attackers from the damage record are considered only when no target is held;
            // otherwise only ViewArea decides.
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

            // Squared distances are compared, which avoids a square root. The strict test keeps
            // the first of equal candidates; for squared distances 25 then 4, the second wins. An
            // empty ViewArea yields null.
            if (ViewArea.Items.Count > 1)
            {
                float top = float.MaxValue;
                foreach (var player in ViewArea.Items)
                {
                    if (top > Vector3.SqrMagnitude(player.position - Transform.position))
                    {
                        top = Vector3.SqrMagnitude(player.position - Transform.position);
                        target = player;
                    }
                }

                return target;
            }
            else if (ViewArea.Items.Count == 1)
            {
                target = ViewArea.Items[0];
                return target;
            }

            return target;
        }

        private void UpdateTarget()
        {
            Transform target = ChooseTarget();
            // A null choice clears AttackTarget, the signal OnPlayerAreaExit and Next use to fall
            // back.
            if (target != AttackTarget)
            {
                AttackTarget = target;
            }
        }

        public override void Next(MonoState previousState)
        {
            // After a move or path step the unit patrols again. After a chase it does so only when
            // no target remains, and other ended states trigger nothing.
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
            if (AttackTarget != null)
                return;

            // Remaining MovePath points win over PatrolPath; with neither, the unit stays idle.
            if (MovePath != null && MovePathIndex < MovePath.GetPointCount())
            {
                var pointT = MovePath.GetNextPoint(MovePathIndex);
                if (pointT != null)
                {
                    StateMachine.ChangeState<MovePathState>();
                    return;
                }
            }

            if (this.PatrolPath == null)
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
