using CytaVan.Core;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units.ConfigStrategy;
using Mivezo.UI.Game;
using UnityEngine;

namespace Mivezo.Game.Units.Ally.Assistant
{
    /// <summary>
    /// A humanoid ally of the player: its kind, its model built from the allies' configuration at its
    /// level, and its death, which comes once, on the hit that takes its last health.
    /// </summary>
    public class FollowerController : HumanoidController
    {
        [SerializeField]
        private AllyType _type = AllyType.Follower;

        private Humanoid _model;

        public AllyType Type
        {
            get { return _type; }
        }

        public override Unit Model
        {
            get { return _model; }
        }

        public bool IsDead
        {
            get { return _model == null || _model.IsDead(); }
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            FollowerConfigStrategy configStrategy = new FollowerConfigStrategy(this);
            configStrategy.LoadConfiguration(ref _model);
            // The allies' configuration gives no blaster: the prefab's is taken.
            if (BlasterType != BlasterType.None)
            {
                _model.SetBlaster(MonoSingleton<GameConfiguration>.Instance.BlasterConfigManager.GetBlasterParams(BlasterType, BlasterLevel), BlasterType);
            }
            GameObject.layer = LayerMask.NameToLayer("AllyLayer");
            ViewArea.SetTargetLayers("EnemyLayer");
        }

        protected override void OnStart()
        {
            base.OnStart();
            GameController gameController = FindObjectOfType<GameController>();
            _model.Clear(Time.time);
            _model.Run();
            if (gameController != null && _type != AllyType.Follower)
            {
                gameController.Model.Assistant = _model;
            }
        }

        /// <summary>
        /// The health is lowered before the hit is told, so the listeners see the wound it left.
        /// </summary>
        public override void OnDamage(float damage, Attacker attacker = null)
        {
            if (Model == null || Model.IsDead())
            {
                return;
            }
            _model.Health -= damage;
            OnDamageRecieved(damage, attacker);
            if (_model.IsDead())
            {
                OnDead();
            }
        }

        protected virtual void OnDead()
        {
            if (StateMachine.CurrentState != null)
            {
                StateMachine.CurrentState.Finish(false);
            }
            AttackTarget = null;
            if (PathFinder != null)
            {
                PathFinder.canMove = false;
            }
            Animator.SetBool("Dead", true);
        }
    }
}
