/*
 * Hypnotizes a unit hit by the slug for a duration chosen by the slug's level. Targets flagged
 * NewVersionAI get the controller's own HypnotizmEffect, given the parent's UnitController. Other
 * targets get a HypnotismEffect command run on their GameObject, with an attacker record naming
 * the parent and this slug.
 */
using System.Collections.Generic;
using CytaVan.Core.Command;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    [System.Serializable]
    public class HypnotismAbility : SlugAbility
    {
        [HideInInspector]
        [SerializeField]
        private List<float> _effectTimes;

        public List<float> EffectTimes
        {
            get
            {
                if (_effectTimes == null || _effectTimes.Count < MONSTER_LEVEL_COUNT)
                {
                    // Missing or short lists are rebuilt with 1 second for every level.
                    InitEffectTimes();
                }
                return _effectTimes;
            }
        }

        private void InitEffectTimes()
        {
            _effectTimes = new List<float>();
            for (int i = 0; i < MONSTER_LEVEL_COUNT; i++)
            {
                _effectTimes.Add(1f);
            }
        }

        protected override void OnUseNegativeEffect(Transform unitTransform)
        {
            base.OnUseNegativeEffect(unitTransform);
            UnitController unitController = unitTransform.GetComponent<UnitController>();
            if (unitController != null)
            {
                if (!unitController.NewVersionAI)
                {
                    // Indexes the backing field directly instead of EffectTimes, so the serialized
                    // list must already hold an entry for Model.Level. The command arguments are
                    // positional: target, duration, attacker, particle effect.
                    MonoCommand.ExecuteOn<HypnotismEffect>(unitController.GameObject,
                    new object[] { unitController, _effectTimes[Controller.Model.Level], new Attacker(Controller.Parent.GetType(), Controller.Parent.Transform, Controller.GetType(), Controller.Model.Type, DamageType.Direct), ParticleEffect });
                }
                else
                {
                    unitController.HypnotizmEffect(Controller.Parent.Transform.GetComponent<UnitController>(), _effectTimes[Controller.Model.Level], ParticleEffect);
                }
            }

        }
    }
}
