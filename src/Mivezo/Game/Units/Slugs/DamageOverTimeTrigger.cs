/*
 * Deals periodic damage to units inside a trigger volume: colliders passing ActivateByTriggers on
 * enter and exit add or remove their UnitController from a list, and OnTrigger damages every
 * listed unit once per tick.
 */
using System.Collections.Generic;
using Mivezo.Game.Triggers;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    class DamageOverTimeTrigger : Trigger
    {
        /// <summary>
        /// Seconds between damage ticks; each tick deals DamagePerSecond * SPAN.
        /// </summary>
        const float SPAN = 0.1f;

        List<UnitController> _unitsUnderDOT = new List<UnitController>();
        private float _nextHelthUpdate;

        public float DamagePerSecond = 1;

        public DamageOverTimeTrigger()
        {
        }

        protected override void OnStart()
        {
            base.OnStart();
            Mode = TriggerMode.OnStay;
            Delay = 0;
            _nextHelthUpdate = Time.time + SPAN;
        }

        protected override void OnTriggerEnter(Collider collider)
        {
            base.OnTriggerEnter(collider);
            if (ActivateByTriggers(collider))
            {
                _unitsUnderDOT.Add(collider.GetComponent<UnitController>());
            }
        }

        protected override void OnTriggerExit(Collider collider)
        {
            base.OnTriggerExit(collider);
            if (ActivateByTriggers(collider))
            {
                _unitsUnderDOT.Remove(collider.GetComponent<UnitController>());
            }
        }

        protected override void OnTrigger()
        {
            base.OnTrigger();
            // The next tick is timed from this tick's time, so gaps are at least SPAN; with
            // DamagePerSecond 1, each tick deals 0.1.
            if (Time.time > _nextHelthUpdate)
            {
                var currentTime = Time.time;
                var damage = DamagePerSecond * SPAN;
                foreach (var unitController in _unitsUnderDOT)
                {
                    // Skips entries whose unit has been destroyed while still listed.
                    if (unitController != null)
                    {
                        unitController.OnDamage(damage, null);
                    }
                }
                _nextHelthUpdate = currentTime + SPAN;
            }
        }
    }
}
