/*
 * Blinds and silences a unit, both with the same _effectTimes and _effectDeceys; only the
 * blindness shows ParticleEffect.
 */
namespace Mivezo.Game.Environment
{
    using CytaVan.Core.Command;
    using Units;
    using Units.Slugs;
    using UnityEngine;

    public class BlindInterectiveEnvironment : EnvironmentAbility
    {
        [SerializeField] private float _effectTimes = 1f;
        [SerializeField] private float _effectDeceys = 1f;
        public GameObject ParticleEffect;

        public override void ApplyEffect(UnitController unitController, Attacker parent)
        {
            MonoCommand.ExecuteOn<BlindEffect>(unitController.GameObject, unitController, _effectTimes, _effectDeceys,ParticleEffect);
            MonoCommand.ExecuteOn<SilenceEffect>(unitController.GameObject, unitController, _effectTimes, _effectDeceys);
        }
    }
}
