using CytaVan.Core;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Mission;
using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// An enemy humanoid: its kind, its model built from the values its prefab gives (health, blaster
    /// and armour at their levels), and its death, which comes once, on the hit that takes its last
    /// health, and is counted as a kill.
    /// </summary>
    public abstract class EnemyController : HumanoidController
    {
        [SerializeField]
        private bool _useAdaptiveConfig;

        private Humanoid _model;

        public virtual EnemyType mEnemyType
        {
            get { return EnemyType.None; }
        }

        public override Unit Model
        {
            get { return _model; }
        }

        public bool UseAdaptiveConfig
        {
            get { return _useAdaptiveConfig; }
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            _model = CreateModel();
        }

        protected virtual Humanoid CreateModel()
        {
            Humanoid model = new Humanoid(null);
            model.MaxHealth = MaxHealth;
            model.AddHealth(model.MaxHealth, false);
            GameConfiguration configuration = MonoSingleton<GameConfiguration>.Instance;
            model.SetArmor(configuration.ArmorConfigManager.GetArmorParams(ArmorType, ArmorLevel));
            if (BlasterType != BlasterType.None)
            {
                model.SetBlaster(configuration.BlasterConfigManager.GetBlasterParams(BlasterType, BlasterLevel), BlasterType);
            }
            return model;
        }

        public override void OnDamage(float damage, Attacker attacker = null)
        {
            if (Model == null || Model.IsDead())
            {
                return;
            }
            base.OnDamage(damage, attacker);
            _model.Health -= damage;
            if (_model.IsDead())
            {
                MonoSingleton<MissionStatisticsController>.Instance.OnEnemyKilled(attacker, this);
                OnKilled();
            }
        }

        public virtual void OnKilled()
        {
            AttackTarget = null;
        }
    }
}
