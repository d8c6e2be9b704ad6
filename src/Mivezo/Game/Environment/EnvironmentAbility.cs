/*
 * Contract for every environment effect; the controller calls ApplyEffect on each one found on its
 * object.
 */
namespace Mivezo.Game.Environment
{
    using CytaVan.Core;
    using Units;
    using UnityEngine;

    public abstract class EnvironmentAbility : BaseMonoBehaviour
    {
        public abstract void ApplyEffect(UnitController unitController, Attacker parent);
    }
}
