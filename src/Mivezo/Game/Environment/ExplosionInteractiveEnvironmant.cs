/*
 * Deals a fixed _damage straight to the unit, crediting the attacker passed in.
 */
namespace Mivezo.Game.Environment
{
    using Units;
    using UnityEngine;

    class ExplosionInteractiveEnvironmant : EnvironmentAbility
    {
        [SerializeField]
        private float _damage = 1;

        public override void ApplyEffect(UnitController unitController, Attacker parent)
        {
            unitController.OnDamage(_damage, parent);
        }
    }
}
