/*
 * Applies a timed, repeated-damage effect to a group of hit units. It collects the UnitController
 * from each given transform and runs a RandomTargetDamageEffect command on the app controller's
 * GameObject. The command gets the duration, damage and damage interval for the slug's level, plus
 * an attacker record. Each of the three per-level lists is rebuilt through Init when it is missing
 * or shorter than MONSTER_LEVEL_COUNT.
 */
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Core.Command;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
	public class RandomTargetDamageAbility : SlugAbility
	{
		[SerializeField]
		[HideInInspector]
		private List<float> _effectTimes;

		[SerializeField]
		[HideInInspector]
		private List<float> _damages;

		[HideInInspector]
		[SerializeField]
		private List<float> _damageIntervals;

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

		public List<float> Damage
		{
			get
			{
				if (_damages == null || _damages.Count < MONSTER_LEVEL_COUNT)
				{
					Init<float>(ref _damages);
				}
				return _damages;
			}
		}

		public List<float> DamageIntervals
		{
			get
			{
				if (_damageIntervals == null || _damageIntervals.Count < MONSTER_LEVEL_COUNT)
				{
					Init<float>(ref _damageIntervals);
				}
				return _damageIntervals;
			}
		}

		protected override void OnCreate()
		{
			base.OnCreate();
			_isCommon = true;
		}

		protected override void OnUseNegativeEffect(Transform[] unitTransform)
		{
			base.OnUseNegativeEffect(unitTransform);
			// Transforms without a UnitController are skipped; the list may end up empty and is
			// still passed to the effect.
			List<UnitController> unitControllerList = new List<UnitController>();
			foreach (Transform transform in unitTransform)
			{
				UnitController unitController = transform.GetComponent<UnitController>();
				if (unitController != null)
				{
					unitControllerList.Add(unitController);
				}
			}

			// The effect runs on the app controller's GameObject, not on any single target. The
			// backing fields are indexed directly, skipping the property refill, so each list must
			// already hold an entry for Model.Level. With level 1, _damages of [10, 15] gives 15
			// damage per interval.
			MonoCommand.ExecuteOn<RandomTargetDamageEffect>(MonoSingleton<AppController>.Instance.gameObject,
				new object[]
				{
					unitControllerList, _effectTimes[Controller.Model.Level], _damages[Controller.Model.Level],
					_damageIntervals[Controller.Model.Level],
					new Attacker(Controller.Parent.GetType(), Controller.Parent.Transform, Controller.GetType(),
						Controller.Model.Type, DamageType.Direct),
					ParticleEffect
				});
		}
	}
}
