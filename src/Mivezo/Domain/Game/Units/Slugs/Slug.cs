using CytaVan.Core;
using Mivezo.Configuration;

namespace Mivezo.Domain.Game.Units.Slugs
{
    /// <summary>
    /// A slug that a humanoid carries: its type and level, the figures of that level, and whether it
    /// is loaded and ready to fire. A ghoul slug knows the slug it turns back into.
    /// </summary>
    public class Slug
    {
        private readonly SlugType _type;
        private readonly int _level;
        private bool _available = true;
        private float _nextFire;
        private SlugLevels _config;

        public Slug(SlugType type, int level)
        {
            _type = type;
            _level = level;
        }

        public SlugType Type
        {
            get { return _type; }
        }

        public int Level
        {
            get { return _level; }
        }

        public bool Available
        {
            get { return _available; }
            set { _available = value; }
        }

        /// <summary>
        /// The time from which the slug may be fired again.
        /// </summary>
        public float NextFire
        {
            get { return _nextFire; }
            set { _nextFire = value; }
        }

        public bool IsGhoul
        {
            get { return _type == SlugType.ThresherGhoul || _type == SlugType.CrystalidGhoul || _type == SlugType.InfurnusGhoul; }
        }

        /// <summary>
        /// The ghoul form of this slug's kind (itself for a ghoul; None for a kind with no ghoul).
        /// </summary>
        public SlugType GhoulType
        {
            get
            {
                switch (_type)
                {
                    case SlugType.Thresher:
                    case SlugType.ThresherGhoul:
                        return SlugType.ThresherGhoul;
                    case SlugType.Crystalid:
                    case SlugType.CrystalidGhoul:
                        return SlugType.CrystalidGhoul;
                    case SlugType.Infurnus:
                    case SlugType.InfurnusGhoul:
                        return SlugType.InfurnusGhoul;
                    default:
                        return SlugType.None;
                }
            }
        }

        /// <summary>
        /// The plain kind of this slug: what a ghoul turns back into, or the slug's own type.
        /// </summary>
        public SlugType SlugType
        {
            get
            {
                switch (_type)
                {
                    case SlugType.ThresherGhoul:
                        return SlugType.Thresher;
                    case SlugType.CrystalidGhoul:
                        return SlugType.Crystalid;
                    case SlugType.InfurnusGhoul:
                        return SlugType.Infurnus;
                    default:
                        return _type;
                }
            }
        }

        private SlugLevels Config
        {
            get
            {
                if (_config == null)
                {
                    _config = MonoSingleton<GameConfiguration>.Instance.SlugConfigManager.GetSlugParams(_type, _level);
                }
                return _config;
            }
        }

        public float Damage
        {
            get { return Config != null ? Config.Damage : 0f; }
        }

        public float ProjectileSpeed
        {
            get { return Config != null ? Config.ProjectileSpeed : 0f; }
        }

        public float HittingArea
        {
            get { return Config != null ? Config.HittingArea : 0f; }
        }

        public float CallDown
        {
            get { return Config != null ? Config.CallDown : 0f; }
        }
    }
}
