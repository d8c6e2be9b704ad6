/*
 * Deals area damage when the slug's negative effect fires: it passes an AreaDamageCommand this
 * object's position, the model's hitting area, the current level's damage, the negative layer, an
 * attacker record and the attenuation flag.
 */
using UnityEngine;
using CytaVan.Core.Command;
using System.Collections.Generic;

namespace Mivezo.Game.Units.Slugs
{
    public class AreaDamageAbility : SlugAbility
    {
        [SerializeField]
        private bool _isAttenuation = false;
        [SerializeField, HideInInspector]
        private List<float> _damage;
        /// <summary>
        /// Damage values per level, indexed by Controller.Model.Level; Init runs on the list when
        /// it is null or has fewer than five entries.
        /// </summary>
        public List<float> Damage
        {
            get
            {
                if (_damage == null || _damage.Count < 5)
                    Init(ref _damage);
                return _damage;
            }
        }

        protected override void OnUseNegativeEffect(Transform unitTransform)
        {
            base.OnUseNegativeEffect(unitTransform);

			// The arguments are positional and use _damage directly rather than Damage, so the
			// level must be a valid index, e.g. level 0 reads the first entry.
			CytaVan.Core.Command.MonoCommand.Execute<AreaDamageCommand>(
                new object[]
			    {
				    this.gameObject.transform.position,
				    Controller.Model.HittingArea,
				    _damage[Controller.Model.Level],
                    new int[]{GetNegativeLayer()},
                    new Attacker(Controller.Parent.GetType(), Controller.Parent.Transform, Controller.GetType(), Controller.Model.Type, DamageType.Direct),
                    null,
                    _isAttenuation
			    }
			);
        }
    }
}
