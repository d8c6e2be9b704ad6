using System;
using System.Collections.Generic;
using CytaVan.Domain;
using Mivezo.Configuration;
using Newtonsoft.Json;

namespace Mivezo.Domain.Game.Units
{
    /// <summary>
    /// A unit of a mission: its health, its speeds and the coefficients that effects lay on its
    /// speed. Observers are told whenever its health changes.
    /// </summary>
    public class Unit : DomainObject
    {
        private float _health;
        private float _maxHealth;
        private float _walkSpeed;
        private float _runSpeed;
        private float _backwardSpeed;
        private float _currentSpeed;
        private float _socialRadius;
        private float _viewRadius;
        private int _level;
        private bool _antiNegativeAbilities;
        private bool _invulnerability;
        private readonly Dictionary<Type, float> _speedCoeficients = new Dictionary<Type, float>();

        public Unit(float maxHealth)
        {
            _maxHealth = maxHealth;
            _health = maxHealth;
        }

        public Unit(BaseUnitConfig config) : this(config != null ? config.Health : 0f)
        {
            if (config != null)
            {
                _walkSpeed = config.WalkSpeed;
                _runSpeed = config.RunSpeed;
                _socialRadius = config.SocialRadius;
                _viewRadius = config.ViewRadius;
            }
            _currentSpeed = _walkSpeed;
        }

        /// <summary>
        /// Set within 0 and MaxHealth; observers are told of a change.
        /// </summary>
        public float Health
        {
            get { return _health; }
            set
            {
                float health = Math.Max(0f, Math.Min(value, _maxHealth));
                if (health != _health)
                {
                    _health = health;
                    CommitAndNotify();
                }
            }
        }

        // Read before the health, which is kept within it, when a unit comes as JSON (a network player's model).
        [JsonProperty(Order = -2)]
        public float MaxHealth
        {
            get { return _maxHealth; }
            set
            {
                _maxHealth = value;
                if (_health > _maxHealth)
                {
                    _health = _maxHealth;
                }
            }
        }

        public float WalkSpeed
        {
            get { return _walkSpeed; }
            set { _walkSpeed = value; }
        }

        public float RunSpeed
        {
            get { return _runSpeed; }
            set { _runSpeed = value; }
        }

        /// <summary>
        /// How fast the unit backs away: its walk speed unless it is given a speed of its own.
        /// </summary>
        public float BackwardSpeed
        {
            get { return _backwardSpeed > 0f ? _backwardSpeed : _walkSpeed; }
            set { _backwardSpeed = value; }
        }

        /// <summary>
        /// The speed chosen for the unit, times every coefficient laid on it by effects.
        /// </summary>
        public float CurrentSpeed
        {
            get
            {
                float speed = _currentSpeed;
                foreach (float coeficient in _speedCoeficients.Values)
                {
                    speed *= coeficient;
                }
                return speed;
            }
            set { _currentSpeed = value; }
        }

        public float SocialRadius
        {
            get { return _socialRadius; }
            set { _socialRadius = value; }
        }

        public float ViewRadius
        {
            get { return _viewRadius; }
            set { _viewRadius = value; }
        }

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        /// <summary>
        /// While set, slugs' negative abilities pass the unit by.
        /// </summary>
        public bool AntiNegativeAbilities
        {
            get { return _antiNegativeAbilities; }
            set { _antiNegativeAbilities = value; }
        }

        /// <summary>
        /// While set, explosions and area damage pass the unit by.
        /// </summary>
        public bool Invulnerability
        {
            get { return _invulnerability; }
            set { _invulnerability = value; }
        }

        public bool IsDead()
        {
            return _health <= 0f;
        }

        // epl: whether the change is committed and told to the listeners.
        public void AddHealth(float damage, bool epl = true)
        {
            float health = Math.Max(0f, Math.Min(_health + damage, _maxHealth));
            if (health == _health)
            {
                return;
            }
            _health = health;
            if (epl)
            {
                CommitAndNotify();
            }
        }

        /// <summary>
        /// One coefficient a key: laying it again under the same key replaces it.
        /// </summary>
        public void AddSpeedCoeficient(Type key, float coeficient)
        {
            _speedCoeficients[key] = coeficient;
        }

        public void RemoveSpeedCoeficient(Type key)
        {
            _speedCoeficients.Remove(key);
        }

        public void Walk()
        {
            _currentSpeed = _walkSpeed;
        }

        public void Run()
        {
            _currentSpeed = _runSpeed;
        }

        /// <summary>
        /// Starts the unit's mission afresh at the given time: no effect's coefficient is left on it.
        /// </summary>
        public virtual void Clear(float time)
        {
            _speedCoeficients.Clear();
        }
    }
}
