/*
 * Starts a TornadoEffect on a unit reached by the slug's positive effect. Duration, damage radius
 * and damage per second are taken from three per-level lists at the slug's level. It reads through
 * the properties, so a missing or short list is rebuilt through Init before it is indexed.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Core.Command;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    [Serializable]
    public class TornadoAbility : SlugAbility
    {
        [HideInInspector] [SerializeField] private List<float> _effectTimes;

        [SerializeField]
        [HideInInspector]
        private List<float> _dotRadius;

        [HideInInspector] [SerializeField] private List<float> _damagePerSecond;

        public List<float> EffectTimes
        {
            get
            {
                if (_effectTimes == null || _effectTimes.Count < MONSTER_LEVEL_COUNT)
                {
                    Init<float>(ref _effectTimes);
                }

                return _effectTimes;
            }
        }

        public List<float> DotRadius
        {
            get
            {
                if (_dotRadius == null || _dotRadius.Count < MONSTER_LEVEL_COUNT)
                {
                    Init<float>(ref _dotRadius);
                }

                return _dotRadius;
            }
        }

        public List<float> DamagePerSecond
        {
            get
            {
                if (_damagePerSecond == null || _damagePerSecond.Count < MONSTER_LEVEL_COUNT)
                {
                    Init<float>(ref _damagePerSecond);
                }

                return _damagePerSecond;
            }
        }

        protected override void OnUsePositiveEffect(Transform unitTransform)
        {
            base.OnUsePositiveEffect(unitTransform);
            // Targets without a UnitController are ignored after the base effect.
            UnitController unitController = unitTransform.GetComponent<UnitController>();
            if (unitController != null)
            {
                // Model.Level is a zero-based index: with DamagePerSecond [5, 8, 12], level 2
                // deals 12 per second. The arguments are positional: target, duration, radius,
                // damage per second, particle effect.
                MonoCommand.ExecuteOn<TornadoEffect>(unitController.GameObject, new object[]
                {
                    unitController, EffectTimes[Controller.Model.Level], DotRadius[Controller.Model.Level],
                    DamagePerSecond[Controller.Model.Level], ParticleEffect
                });
            }
        }
    }
}
