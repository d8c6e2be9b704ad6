using UnityEngine;

namespace Mivezo.Game.Units.Ally.Assistant
{
    /// <summary>
    /// The player's assistant: it follows the player (the object tagged "Player") and shoots what the
    /// player attacks. Its health is watched by an AssistantStateObserver, which sends it to the
    /// hospital when it is badly hurt.
    /// </summary>
    public class AssistantController : FollowerController
    {
        public const string LEADER_TAG = "Player";

        [SerializeField]
        private float _followDistance = 3f;

        // The area around the assistant that its scene switches off while a cut scene walks it.
        [SerializeField]
        private AreaTrigger.AreaTrigger _allyArea;

        private UnitController _leader;
        private AssistantStateObserver _observer;

        public UnitController Leader
        {
            get
            {
                if (_leader == null)
                {
                    GameObject leader = GameObject.FindWithTag(LEADER_TAG);
                    _leader = leader != null ? leader.GetComponent<UnitController>() : null;
                }
                return _leader;
            }
        }

        public float FollowDistance
        {
            get { return _followDistance; }
        }

        public AreaTrigger.AreaTrigger AllyArea
        {
            get { return _allyArea; }
        }

        public AssistantStateObserver Observer
        {
            get { return _observer; }
        }

        protected override void OnStart()
        {
            base.OnStart();
            _observer = new GameObject("AssistantStateObserver").AddComponent<AssistantStateObserver>();
            _observer.SetAssistant(this);
        }

        /// <summary>
        /// The player's target becomes the assistant's; with a target it attacks, without one it
        /// keeps near the player.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsDead || Leader == null || IsFallDown || !enabled)
            {
                return;
            }
            Transform target = Leader.AttackTarget;
            UnitController targetUnit = target != null ? target.GetComponent<UnitController>() : null;
            if (targetUnit != null && (targetUnit.Model == null || targetUnit.Model.IsDead()))
            {
                target = null;
            }
            if (AttackTarget != target)
            {
                AttackTarget = target;
            }
            if (AttackTarget != null && CanAttack)
            {
                if (!(StateMachine.CurrentState is AssistantAttackState))
                {
                    StateMachine.ChangeState<AssistantAttackState>();
                }
            }
            else if ((Leader.Transform.position - Transform.position).magnitude > _followDistance)
            {
                if (!(StateMachine.CurrentState is AssistantFollowState))
                {
                    StateMachine.ChangeState<AssistantFollowState>();
                }
            }
            else if (StateMachine.CurrentState is AssistantAttackState)
            {
                StateMachine.CurrentState.Finish(true);
            }
        }

        protected override void OnAttackTargetChanged()
        {
            base.OnAttackTargetChanged();
            RotateToTarget = AttackTarget != null;
        }
    }
}
