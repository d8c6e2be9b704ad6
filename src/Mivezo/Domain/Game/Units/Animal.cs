using Mivezo.Configuration;

namespace Mivezo.Domain.Game.Units
{
    /// <summary>
    /// An animal of a mission: a unit with the damage of its bite and its chance to evade a hit.
    /// </summary>
    public class Animal : Unit
    {
        private readonly float _damage;
        private readonly float _evasion;

        public Animal(AnimalLevels config) : base(config)
        {
            if (config != null)
            {
                _damage = config.Damage;
                _evasion = config.Evasion;
            }
        }

        public float Damage
        {
            get { return _damage; }
        }

        public float Evasion
        {
            get { return _evasion; }
        }
    }
}
