/*
 * Frightens any unit for _effectTimes with ParticleEffect; HumanoidController units also get
 * AmmoFearEffect for the same time.
 */
namespace Mivezo.Game.Environment
{
    using CytaVan.Core.Command;
    using Units;
    using Units.Ally;
    using Units.Slugs;
    using UnityEngine;

    public class FearInterectiveEnvironment : EnvironmentAbility
    {
        [SerializeField] private float _effectTimes = 1f;
        public GameObject ParticleEffect;

        public override void ApplyEffect(UnitController unitController, Attacker parent)
        {
            MonoCommand.ExecuteOn<FearEffect>(unitController.GameObject, unitController, _effectTimes,ParticleEffect);
            if (unitController is HumanoidController)
            {
                MonoCommand.ExecuteOn<AmmoFearEffect>(unitController.GameObject, unitController, _effectTimes);
            }
        }
    }
}
