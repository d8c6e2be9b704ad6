using Mivezo.Configuration;

namespace Mivezo.Domain.Game.Blasters
{
    /// <summary>
    /// A humanoid's blaster at its level: the damage of a shot, the time between shots, the time to
    /// load a slug, how many slugs a load gives and how far it reaches.
    /// </summary>
    public class Blaster
    {
        public const int DEFAULT_MAGAZINE_CAPACITY = 3;
        public const float DEFAULT_RANGE = 15f;

        private readonly BlasterType _type;
        private readonly float _damage;
        private readonly float _fireRate;
        private readonly float _slugReloadTime;

        public Blaster(BlasterType type, BlasterLevels config)
        {
            _type = type;
            if (config != null)
            {
                _damage = config.Damage;
                _fireRate = config.FireInterval;
                _slugReloadTime = config.SlugReloadTime;
            }
        }

        public BlasterType Type
        {
            get { return _type; }
        }

        public float Damage
        {
            get { return _damage; }
        }

        /// <summary>
        /// Seconds between two shots.
        /// </summary>
        public float FireRate
        {
            get { return _fireRate; }
        }

        public float SlugReloadTime
        {
            get { return _slugReloadTime; }
        }

        public int MagazineCapacity
        {
            get { return DEFAULT_MAGAZINE_CAPACITY; }
        }

        public float Range
        {
            get { return DEFAULT_RANGE; }
        }
    }
}
