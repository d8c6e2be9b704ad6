using CytaVan.Core;
using CytaVan.Domain;
using Mivezo.Configuration;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Domain.Shops
{
    /// <summary>
    /// Player-owned slug state. Level, lock, unlock-flag and bought changes are committed and
    /// announced; type and backpack changes are not.
    /// </summary>
    public class SlugItem : DomainObject
    {
        private SlugType _type;
        private int _level;
        private bool _isLocked;
        private bool _isJustUnlocked;
        private bool _isBought;
        private int _recommendedLevel = -1;
        private bool _isRequired;

        public SlugItem()
        {
        }

        /// <summary>
        /// Fields are set directly, so construction never commits or notifies. With ratifyNextLevel
        /// the level the item is to have is checked against the levels its configuration gives the
        /// slug: a level it lacks becomes the nearest one it has, so an offered item always shows a
        /// real level.
        /// </summary>
        public SlugItem(SlugType type, int level = 0, bool isLocked = false, bool isBought = true, bool ratifyNextLevel = false)
        {
            _type = type;
            _level = level;
            _isLocked = isLocked;
            _isBought = isBought;
            if (ratifyNextLevel)
            {
                SlugConfig config = MonoSingleton<GameConfiguration>.Instance.SlugConfigManager.GetSlugConfiguration(type);
                if (config != null && config.levels.Count > 0)
                {
                    _level = Mathf.Clamp(level, 0, config.levels.Count - 1);
                }
            }
        }

        public SlugType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int Level
        {
            get { return _level; }
            set
            {
                _level = value;
                CommitAndNotify();
            }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                // Only a locked-to-unlocked change raises the just-unlocked flag.
                if (_isLocked && !value)
                {
                    _isJustUnlocked = true;
                }
                _isLocked = value;
                CommitAndNotify();
            }
        }

        public bool IsJustUnlocked
        {
            get { return _isJustUnlocked; }
            set
            {
                _isJustUnlocked = value;
                CommitAndNotify();
            }
        }

        public bool IsBought
        {
            get { return _isBought; }
            set
            {
                // A bought item is no longer shown as newly unlocked.
                if (value)
                {
                    _isJustUnlocked = false;
                }
                _isBought = value;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public int RecommendedLevel
        {
            get { return _recommendedLevel; }
            set { _recommendedLevel = value; }
        }

        [JsonIgnore]
        public bool IsRequired
        {
            get { return _isRequired; }
            set { _isRequired = value; }
        }
    }
}
