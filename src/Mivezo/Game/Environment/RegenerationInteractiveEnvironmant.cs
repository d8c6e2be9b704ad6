/*
 * Heals the unit over time by starting RegenerationEffect on its model at _hpPerSeconds for
 * _effectTimes, shown with the particle effect.
 */
namespace Mivezo.Game.Environment
{
    using CytaVan.Core.Command;
    using Units;
    using Units.Slugs;
    using UnityEngine;

    class RegenerationInteractiveEnvironmant : EnvironmentAbility
    {
        [SerializeField]
        private GameObject _particleEffect;
        [SerializeField]
        private float _effectTimes = 1;
        [SerializeField]
        private float _hpPerSeconds = 5;

        protected GameObject ParticleEffect
        {
            get
            {
                return this._particleEffect;
            }
        }

        public override void ApplyEffect(UnitController unitController, Attacker parent)
        {
            // A null unit is skipped without effect.
            if (unitController != null)
            {
                MonoCommand.ExecuteOn<RegenerationEffect>(unitController.GameObject, unitController.Model, _effectTimes, _hpPerSeconds, ParticleEffect);
            }
        }
    }
}
