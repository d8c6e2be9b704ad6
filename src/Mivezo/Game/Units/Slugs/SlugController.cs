/*
 * Moves a fired slug each frame in a direction of length one at Speed, turning it toward Target
 * while IsAutoAttack is on. It counts the distance flown, so a slug that never hits removes itself
 * after 100 units. Trigger contacts go through CheckCollision to the strategy given by
 * SetStrategy, except contacts with the shooter's own hierarchy. The strategy decides on hits and
 * calls OnExplosion and SelfDestruction. Until SetSlug gives a model, Speed uses its default and
 * Damage reads 0.
 */
using System;
using CytaVan.Core;
using Mivezo.Domain.Game.Units.Slugs;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// A fired slug: it flies at its slug's speed in the direction given (after its target while it
    /// attacks on its own), and what it touches goes to its strategy. It explodes where it hits, and
    /// is gone when told to or when it has flown its full distance.
    /// </summary>
    public class SlugController : BaseMonoBehaviour
    {
        protected const int MONSTER_LEVEL_COUNT = 5;
        private const float MAX_FLIGHT_DISTANCE = 100f;
        private const float DEFAULT_SPEED = 10f;

        [SerializeField]
        private GameObject _explosionPrefab;
        [SerializeField]
        private bool _isSplash;

        protected ISlugStrategy _strategy;
        private Slug _model;
        private UnitController _parent;
        private Transform _target;
        /// <summary>
        /// Holds a direction of length one, or zero. Speed supplies the magnitude.
        /// </summary>
        private Vector3 _velocity = Vector3.forward;
        private float _projectileSpeedCoef = 1f;
        /// <summary>
        /// On by default, so a slug that has a Target homes in on it unless told otherwise.
        /// </summary>
        private bool _isAutoAttack = true;
        private float _flownDistance;
        /// <summary>
        /// Set only by an immediate SelfDestruction. It stops movement and hit handling for the
        /// rest of the frame, before Unity actually destroys the object.
        /// </summary>
        private bool _isDestroying;

        public event Action<SlugController> OnExplosionEvent;

        public Slug Model
        {
            get { return _model; }
        }

        public UnitController Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public Transform Target
        {
            get { return _target; }
            set { _target = value; }
        }

        public float ProjectileSpeedCoef
        {
            get { return _projectileSpeedCoef; }
            set { _projectileSpeedCoef = value; }
        }

        /// <summary>
        /// While set, the slug steers after its target.
        /// </summary>
        public bool IsAutoAttack
        {
            get { return _isAutoAttack; }
            set { _isAutoAttack = value; }
        }

        public float Damage
        {
            get { return _model != null ? _model.Damage : 0f; }
        }

        /// <summary>
        /// A splash slug deals its damage to all around where it hits, not only to what it hits.
        /// </summary>
        public bool IsSplash
        {
            get { return _isSplash; }
        }

        public float Speed
        {
            get
            {
                // With no model, or a model speed of zero or less, the speed falls back to 10. For
                // example, a model speed of 20 with a coefficient of 0.5 gives 10 units a second.
                float speed = _model != null && _model.ProjectileSpeed > 0f ? _model.ProjectileSpeed : DEFAULT_SPEED;
                return speed * _projectileSpeedCoef;
            }
        }

        public ISlugStrategy Strategy
        {
            get { return _strategy; }
        }

        public void SetSlug(Slug slug)
        {
            _model = slug;
        }

        public void SetStrategy(ISlugStrategy strategy)
        {
            _strategy = strategy;
            OnSetSlugStrategy();
        }

        protected virtual void OnSetSlugStrategy()
        {
        }

        public void SetVelocity(Vector3 direction)
        {
            _velocity = direction.normalized;
        }

        protected override void OnUpdate()
        {
            if (_isDestroying)
            {
                return;
            }
            if (_isAutoAttack && _target != null)
            {
                Vector3 toTarget = _target.position - Transform.position;
                // A slug sitting on its target's position keeps its last direction, because
                // normalizing a zero vector would stop it.
                if (toTarget != Vector3.zero)
                {
                    _velocity = toTarget.normalized;
                }
            }
            float step = Speed * Time.deltaTime;
            Transform.position += _velocity * step;
            // LookRotation is skipped for a zero direction, so a stopped slug keeps its facing.
            if (_velocity != Vector3.zero)
            {
                Transform.rotation = Quaternion.LookRotation(_velocity);
            }
            _flownDistance += step;
            // At speed 10 and 60 frames a second, each step is about 0.17, so a slug that hits
            // nothing is removed after roughly 600 frames.
            if (_flownDistance > MAX_FLIGHT_DISTANCE)
            {
                SelfDestruction(0f);
            }
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (_isDestroying || _strategy == null)
            {
                return;
            }
            // IsChildOf is also true for the shooter's own transform, so neither the shooter nor
            // any of its children can be hit by its own slug.
            if (_parent != null && collider.transform.IsChildOf(_parent.Transform))
            {
                return;
            }
            CheckCollision(collider);
        }

        /// <summary>
        /// Virtual so a subclass can change how contacts are handled. The base only hands the
        /// touched transform to the strategy and ignores whether it counted as a hit.
        /// </summary>
        public virtual void CheckCollision(Collider collider)
        {
            _strategy.OnTriggerEnter(collider.transform);
        }

        public void OnExplosion()
        {
            if (_explosionPrefab != null)
            {
                Instantiate(_explosionPrefab, Transform.position, Quaternion.identity);
            }
            if (OnExplosionEvent != null)
            {
                OnExplosionEvent(this);
            }
        }

        /// <summary>
        /// With a delay, the slug keeps flying and hitting until Unity destroys it. With zero or
        /// less, it is marked at once, so OnUpdate and OnTriggerEnter stop immediately.
        /// </summary>
        public void SelfDestruction(float delay)
        {
            if (delay <= 0f)
            {
                _isDestroying = true;
            }
            Destroy(GameObject, delay);
        }
    }
}
