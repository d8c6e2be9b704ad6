using CytaVan.Domain;

namespace Mivezo.Domain.Game.Units
{
    /// <summary>
    /// A moving machine of a level, such as a wagon: its speed.
    /// </summary>
    public class Mechanism : DomainObject
    {
        private float _speed;

        public Mechanism(float maxHealth, float speed)
        {
            _speed = speed;
        }

        public float Speed
        {
            get { return _speed; }
        }
    }
}
