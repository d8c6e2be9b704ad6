/*
 * Gives a slug a detonation ability that keeps per-level lists for target cap, damage, delay and
 * hitting area. When a negative effect lands, it attaches a DetonateEffect to the hit unit with
 * the values for the current level, both particle objects and the explosion sound. OnStart sets
 * MaxUnitsForSplash from the target list. Each public getter runs Init when its list is null or
 * has fewer than five entries, but OnStart and OnUseNegativeEffect index the backing fields
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;
using CytaVan.Core.Sound;
using CytaVan.Core.Command;

namespace Mivezo.Game.Units.Slugs
{
    public class DetonateAbility : SlugAbility
    {
        /// <summary>
        /// All four per-level lists are indexed by Controller.Model.Level, so each needs an entry
        /// for every level that can be reached.
        /// </summary>
        [SerializeField, HideInInspector]
        private List<int> _maxTargets;
        [SerializeField, HideInInspector]
        private List<float> _damage;
        [SerializeField, HideInInspector]
        private List<float> _delay;
        [HideInInspector, SerializeField]
        private List<float> _hittingArea;
        /// <summary>
        /// Passed to DetonateEffect along with the inherited ParticleEffect, which sits just before
        /// it in the argument array.
        /// </summary>
        [SerializeField]
        private GameObject _explosionParticle;
        [SerializeField]
        private SoundContainer _explosionSound;

        public List<int> MaxTargets
        {
            get 
            {
                if (_maxTargets == null || _maxTargets.Count < 5)
                    Init(ref _maxTargets);
                return _maxTargets; 
            }
        }

        public List<float> Damage
        {
            get { 
                if (_damage == null || _damage.Count < 5)
                    Init(ref _damage);
                return _damage; 
            }
        }

        public List<float> Delay
        {
            get { 
                if (_delay == null || _delay.Count < 5)
                    Init(ref _delay);
                return _delay; 
            }
        }

        public List<float> HittingArea
        {
            get
            {
                if (_hittingArea == null || _hittingArea.Count < 5)
                    Init(ref _hittingArea);
                return _hittingArea;
            }
        }

        protected GameObject ExplosionParticle
        {
            get { return _explosionParticle; }
        }

        protected override void OnStart()
        {
            base.OnStart();
			// The cap is read once, at start, from the level current at that moment.
			MaxUnitsForSplash = _maxTargets[Controller.Model.Level];
        }

        protected override void OnUseNegativeEffect(Transform unitTransform)
        {
            base.OnUseNegativeEffect(unitTransform);
            // Transforms without a UnitController are skipped; the effect runs on the unit's own
            // GameObject, with its arguments in this fixed order.
            UnitController unit = unitTransform.GetComponent<UnitController>();
			if (unit != null)
			    MonoCommand.ExecuteOn<DetonateEffect>(unit.GameObject, new object[] { unit, _damage[Controller.Model.Level], _delay[Controller.Model.Level], _hittingArea[Controller.Model.Level], new Attacker(Controller.Parent.GetType(), Controller.Parent.Transform, Controller.GetType(), Controller.Model.Type, DamageType.Direct), ParticleEffect, ExplosionParticle, _explosionSound });
        }
    }
}
