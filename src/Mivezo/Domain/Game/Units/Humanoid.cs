using System.Collections.Generic;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Blasters;
using Mivezo.Domain.Game.Units.Slugs;

namespace Mivezo.Domain.Game.Units
{
    /// <summary>
    /// A humanoid unit: a unit with a blaster, an armour and the slugs it carries. Its armour's speed
    /// ratio slows it; its attack speed coefficient stretches the time between its shots.
    /// </summary>
    public class Humanoid : Unit
    {
        private readonly Dictionary<SlugType, Slug> _slugs = new Dictionary<SlugType, Slug>();
        private Blaster _blaster = new Blaster(BlasterType.None, null);
        private ArmorLevels _armor;
        private bool _reloadInMotion;
        private float _attackSpeedCoeficient = 1f;

        public Humanoid(HumanoidLevels config) : base(config)
        {
        }

        public IDictionary<SlugType, Slug> Slugs
        {
            get { return _slugs; }
        }

        public Blaster Blaster
        {
            get { return _blaster; }
        }

        /// <summary>
        /// Whether the humanoid keeps its speed while loading a slug.
        /// </summary>
        public bool ReloadInMotion
        {
            get { return _reloadInMotion; }
        }

        public float CurrentAttackSpeedCoeficient()
        {
            return _attackSpeedCoeficient;
        }

        public void SetBlaster(BlasterLevels config, BlasterType type)
        {
            _blaster = new Blaster(type, config);
        }

        /// <summary>
        /// The armour's speed ratio lays a coefficient on the humanoid's speed.
        /// </summary>
        public void SetArmor(ArmorLevels armor)
        {
            _armor = armor;
            if (armor != null && armor.SpeedRatio > 0f)
            {
                AddSpeedCoeficient(typeof(ArmorLevels), armor.SpeedRatio);
            }
            else
            {
                RemoveSpeedCoeficient(typeof(ArmorLevels));
            }
        }

        public void AddSlug(Slug slug)
        {
            _slugs[slug.Type] = slug;
        }

        public Slug GetSlug(SlugType type)
        {
            Slug slug;
            return _slugs.TryGetValue(type, out slug) ? slug : null;
        }

        /// <summary>
        /// Effects' coefficients go, but the armour's stays.
        /// </summary>
        public override void Clear(float time)
        {
            base.Clear(time);
            SetArmor(_armor);
        }
    }
}
