using System.Collections.Generic;
using CytaVan.Core;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// What a slug does besides its damage, to the units it reaches: a negative effect on units of
    /// the side its shooter fights (none while a unit resists negative abilities), a positive one on
    /// units of the shooter's side. It reaches the unit hit and, with MaxUnitsForSplash above one,
    /// the nearest others of that side within the slug's hitting area, up to that many in all; a
    /// common ability takes all the units it reaches at once.
    /// </summary>
    public abstract class SlugAbility : BaseMonoBehaviour
    {
        protected const int MONSTER_LEVEL_COUNT = 5;

        [SerializeField]
        private GameObject _particleEffect;

        protected bool _isCommon;
        private int _maxUnitsForSplash = 1;
        private SlugController _controller;

        public SlugController Controller
        {
            get
            {
                if (_controller == null)
                {
                    _controller = GetComponent<SlugController>();
                }
                return _controller;
            }
        }

        protected GameObject ParticleEffect
        {
            get { return _particleEffect; }
        }

        public int MaxUnitsForSplash
        {
            get { return _maxUnitsForSplash; }
            set { _maxUnitsForSplash = value; }
        }

        /// <summary>
        /// A list of one default value for each level.
        /// </summary>
        protected void Init<T>(ref List<T> list)
        {
            list = new List<T>();
            for (int i = 0; i < MONSTER_LEVEL_COUNT; i++)
            {
                list.Add(default(T));
            }
        }

        /// <summary>
        /// The layer of the side the slug's shooter fights.
        /// </summary>
        protected int GetNegativeLayer()
        {
            return GetPositiveLayer() == LayerMask.NameToLayer("AllyLayer") ? LayerMask.NameToLayer("EnemyLayer") : LayerMask.NameToLayer("AllyLayer");
        }

        protected int GetPositiveLayer()
        {
            if (Controller.Parent != null && Controller.Parent.GameObject.layer == LayerMask.NameToLayer("EnemyLayer"))
            {
                return LayerMask.NameToLayer("EnemyLayer");
            }
            return LayerMask.NameToLayer("AllyLayer");
        }

        public void UseAbility(Transform hitTransform)
        {
            int layer = hitTransform.gameObject.layer;
            if (layer == GetNegativeLayer())
            {
                List<Transform> units = Reached(hitTransform, layer);
                units.RemoveAll(IsResisting);
                if (units.Count == 0)
                {
                    return;
                }
                if (_isCommon)
                {
                    OnUseNegativeEffect(units.ToArray());
                    return;
                }
                foreach (Transform unit in units)
                {
                    OnUseNegativeEffect(unit);
                }
            }
            else if (layer == GetPositiveLayer())
            {
                foreach (Transform unit in Reached(hitTransform, layer))
                {
                    OnUsePositiveEffect(unit);
                }
            }
        }

        // The unit hit first, then the nearest others of its layer in the hitting area.
        private List<Transform> Reached(Transform hitTransform, int layer)
        {
            List<Transform> units = new List<Transform>();
            units.Add(hitTransform);
            int max = _isCommon ? int.MaxValue : _maxUnitsForSplash;
            if (max <= 1 || Controller.Model == null || Controller.Model.HittingArea <= 0f)
            {
                return units;
            }
            Vector3 center = hitTransform.position;
            List<Transform> others = new List<Transform>();
            foreach (Collider collider in PhysicsFacade.OverlapSphere(center, Controller.Model.HittingArea, 1 << layer))
            {
                UnitController unit = collider.GetComponent<UnitController>();
                if (unit != null && unit.Transform != hitTransform && !others.Contains(unit.Transform))
                {
                    others.Add(unit.Transform);
                }
            }
            others.Sort((a, b) => (a.position - center).sqrMagnitude.CompareTo((b.position - center).sqrMagnitude));
            for (int i = 0; i < others.Count && units.Count < max; i++)
            {
                units.Add(others[i]);
            }
            return units;
        }

        private static bool IsResisting(Transform unitTransform)
        {
            UnitController unit = unitTransform.GetComponent<UnitController>();
            return unit != null && unit.Model != null && unit.Model.AntiNegativeAbilities;
        }

        protected virtual void OnUsePositiveEffect(Transform unitTransform)
        {
        }

        protected virtual void OnUseNegativeEffect(Transform unitTransform)
        {
        }

        protected virtual void OnUseNegativeEffect(Transform[] unitTransform)
        {
        }
    }
}
