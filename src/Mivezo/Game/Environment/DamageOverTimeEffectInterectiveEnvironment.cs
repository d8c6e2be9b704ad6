/*
 * Starts damage over time on a unit with probability _chance, passing the attacker on to the
 * effect.
 */
namespace Mivezo.Game.Environment
{
    using CytaVan.Core.Command;
    using Units;
    using Units.Slugs;
    using UnityEngine;

    public class DamageOverTimeEffectInterectiveEnvironment : EnvironmentAbility
    {
        [SerializeField] private float _effectTimes = 1f;
        public float _damagePerSeconds = 20f;
        [SerializeField] private float _chance = 1f;
        public GameObject ParticleEffect;

        public override void ApplyEffect(UnitController unitController, Attacker parent)
        {
            // The effect applies only when the roll is below _chance; with _chance 0.25, a roll of
            // 0.6 does nothing.
            float floatChance = Random.Range(0f, 1f);

            if (floatChance >= _chance)
            {
                return;
            }

            MonoCommand.ExecuteOn<DamageOverTimeEffect>(unitController.GameObject, unitController, _effectTimes, _damagePerSeconds, parent,ParticleEffect);
        }
    }
}
