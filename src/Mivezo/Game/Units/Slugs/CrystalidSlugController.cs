/*
 * Makes a slug that, in action levels, explodes and destroys itself once it travels past a
 * per-level distance from where it started; in other levels it just runs the base update. OnStart
 * records the start position and picks the update delegate once, and OnUpdate only calls that
 * delegate, so it relies on OnStart running first. Collisions go to the strategy. A hit on a level
 * item turns off auto attack and, if _destroyAfterCollision is set, destroys the slug. The
 * strategy's collision cap is raised to int.MaxValue.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Core.Extensions;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    public class CrystalidSlugController : SlugController
    {
        [SerializeField] private bool _destroyAfterCollision;
        
        [SerializeField]
        [HideInInspector]
        private List<float> _distance;

        public List<float> Distance
        {
            get
            {
                // A missing or too-short serialized list is replaced as a whole, so any values it
                // held are lost and every level reads 0.
                if (_distance == null || _distance.Count < MONSTER_LEVEL_COUNT)
                {
                    Init<float>(ref _distance);
                }

                return _distance;
            }
        }

        private Vector3 _startPosition;
        private Action UpdateStrategy;

        /// <summary>
        /// Builds a new list with MONSTER_LEVEL_COUNT default entries (0 for float) and assigns it
        /// through ref, replacing the caller's field.
        /// </summary>
        protected void Init<T>(ref List<T> _list)
        {
            _list = new List<T>();
            for (int i = 0; i < MONSTER_LEVEL_COUNT; i++)
            {
                _list.Add(default(T));
            }
        }
        
        protected override void OnStart()
        {
            base.OnStart();
            _startPosition = Transform.position;
            if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.Action)
            {
                UpdateStrategy = () =>
                {
                    base.OnUpdate();
                    // Compares squared lengths to avoid a square root: with Distance 5 the slug
                    // explodes once its squared offset exceeds 25. A level whose distance is 0
                    // explodes on the first frame it has moved at all.
                    if (Vector3.SqrMagnitude(_startPosition - Transform.position) >
                        Distance[Model.Level] * Distance[Model.Level])
                    {
                        OnExplosion();
                        SelfDestruction(0f);
                    }
                };
            }
            else
            {
                UpdateStrategy = () =>
                {
                    base.OnUpdate();
                };
            }
        }

        protected override void OnSetSlugStrategy()
        {
            base.OnSetSlugStrategy();
            if (_strategy != null && _strategy is SlugStrategy)
            {
                (_strategy as SlugStrategy).MaxCollisionCount = int.MaxValue;
            }
        }

        protected override void OnUpdate()
        {
            UpdateStrategy();
        }

        public override void CheckCollision(Collider collider)
        {
            _strategy.OnTriggerEnter(collider.transform);
            if (_strategy is SlugStrategy)
            {
                SlugStrategy strategy = _strategy as SlugStrategy;
                if (strategy.CollisionWithLevelItem(collider.transform))
                {
                    this.IsAutoAttack = false;
                    if (_destroyAfterCollision)
                    {
                        OnExplosion();
                        SelfDestruction(0f);
                    }
                }
            }
        }
    }
}
