using CytaVan.Domain;

namespace Mivezo.Domain.Game.Units
{
    /// <summary>
    /// A moving machine of a level, such as a wagon: its full health and its speed.
    /// </summary>
    public class Mechanism : DomainObject
    {
        private float _maxHealth;
        private float _speed;

        public Mechanism(float maxHealth, float speed)
        {
            _maxHealth = maxHealth;
            _speed = speed;
        }

        public float MaxHealth
        {
            get { return _maxHealth; }
        }

        public float Speed
        {
            get { return _speed; }
        }
    }
}
