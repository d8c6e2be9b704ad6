using System.Collections.Generic;
using CytaVan.Core.Command;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// Damages at once every unit of the given layers within a radius of a point, but the invulnerable
    /// and the one spared. With attenuation the damage falls off from the centre to nothing at the
    /// edge. Args: position, radius, damage, layers, attacker, [unit spared], [attenuation].
    /// </summary>
    public class AreaDamageCommand : MonoCommand<AreaDamageCommand>
    {
        private readonly List<UnitController> _damaged = new List<UnitController>();

        public AreaDamageCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            Vector3 position = (Vector3)args[0];
            float radius = (float)args[1];
            float damage = (float)args[2];
            int[] layers = (int[])args[3];
            Attacker attacker = args.Length > 4 ? args[4] as Attacker : null;
            Transform spared = args.Length > 5 ? args[5] as Transform : null;
            bool isAttenuation = args.Length > 6 && args[6] is bool && (bool)args[6];

            int mask = 0;
            foreach (int layer in layers)
            {
                mask |= 1 << layer;
            }
            foreach (Collider collider in PhysicsFacade.OverlapSphere(position, radius, mask))
            {
                UnitController unit = collider.GetComponent<UnitController>();
                if (unit == null || unit.Transform == spared || _damaged.Contains(unit) || unit.Model == null || unit.Model.Invulnerability)
                {
                    continue;
                }
                _damaged.Add(unit);
                float unitDamage = damage;
                if (isAttenuation && radius > 0f)
                {
                    float distance = (unit.Transform.position - position).magnitude;
                    unitDamage = damage * Mathf.Clamp01(1f - distance / radius);
                }
                unit.OnDamage(unitDamage, attacker);
            }
            Finish(true);
        }
    }
}
