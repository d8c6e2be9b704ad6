/*
 * Knocks the unit back using _effectTimes and _effectDeceys, with null in place of a particle
 * effect.
 */
namespace Mivezo.Game.Environment
{
    using CytaVan.Core.Command;
    using Units;
    using Units.Slugs;
    using UnityEngine;

    public class KnockBackInterectiveEnvironment : EnvironmentAbility
    {
        [SerializeField] private float _effectTimes = 1f;
        [SerializeField] private float _effectDeceys = 1f;

        public override void ApplyEffect(UnitController unitController, Attacker parent)
        {
            MonoCommand.ExecuteOn<KnockBackEffect>(unitController.GameObject, unitController, _effectTimes, _effectDeceys,null);
        }
    }
}
