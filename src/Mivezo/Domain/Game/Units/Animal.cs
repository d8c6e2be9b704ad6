using Mivezo.Configuration;

namespace Mivezo.Domain.Game.Units
{
    /// <summary>
    /// An animal of a mission: a unit with the damage of its bite.
    /// </summary>
    public class Animal : Unit
    {
        private readonly float _damage;

        public Animal(AnimalLevels config) : base(config)
        {
            if (config != null)
            {
                _damage = config.Damage;
            }
        }

        public float Damage
        {
            get { return _damage; }
        }
    }
}
