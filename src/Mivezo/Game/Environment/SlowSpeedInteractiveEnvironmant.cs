/*
 * Slows the unit by starting SlowSpeedEffect on its model with _effectTimes, _effectDeceys and the
 * particle effect.
 */
namespace Mivezo.Game.Environment
{
    using CytaVan.Core.Command;
    using Units;
    using Units.Slugs;
    using UnityEngine;

    class SlowSpeedInteractiveEnvironmant : EnvironmentAbility
    {
        [SerializeField]
        private GameObject _particleEffect;
        [SerializeField]
        private float _effectTimes = 1;
        [SerializeField]
        private float _effectDeceys = 1;

        protected GameObject ParticleEffect
        {
            get
            {
                return this._particleEffect;
            }
        }

        public override void ApplyEffect(UnitController unitController, Attacker parent)
        {
            MonoCommand.ExecuteOn<SlowSpeedEffect>(unitController.GameObject, unitController.Model, _effectTimes, _effectDeceys, ParticleEffect);
        }
    }
}
