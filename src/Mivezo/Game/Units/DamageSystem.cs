/*
 * Keeps a running damage total per attacker transform. Each hit records its attacker as the last
 * one and may promote it to the top damager. Clear forgets every total and both attackers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// Keeps who hurt its unit: the last attacker, and the one that has dealt the most damage.
    /// </summary>
    public class DamageSystem : MonoBehaviour
    {
        private readonly Dictionary<Transform, float> _damageByUnit = new Dictionary<Transform, float>();
        private Transform _unitLastDamage;
        private Transform _unitMaxDamage;

        public Transform UnitLastDamage
        {
            get { return _unitLastDamage; }
        }

        public Transform UnitMaxDamage
        {
            get { return _unitMaxDamage; }
        }

        public void AddDamage(float damage, Attacker attacker)
        {
            if (!enabled || attacker == null || attacker.transform == null)
            {
                return;
            }
            Transform unit = attacker.transform;
            float total;
            // For a first hit TryGetValue leaves total at 0, so the entry starts at that hit's
            // damage.
            _damageByUnit.TryGetValue(unit, out total);
            total += damage;
            _damageByUnit[unit] = total;
            _unitLastDamage = unit;
            float max;
            // A deals 5 and then B deals 3, so A stays top; B then deals 4 more, 7 is above 5, and
            // B takes over. A tie keeps the earlier holder. A destroyed holder reads as null and
            // is replaced.
            if (_unitMaxDamage == null || !_damageByUnit.TryGetValue(_unitMaxDamage, out max) || total > max)
            {
                _unitMaxDamage = unit;
            }
        }

        public void Clear()
        {
            _damageByUnit.Clear();
            _unitLastDamage = null;
            _unitMaxDamage = null;
        }
    }
}
