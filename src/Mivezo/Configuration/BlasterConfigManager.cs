using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Configuration
{
    /// <summary>
    /// The blasters' configurations, read from the resources.
    /// </summary>
    public class BlasterConfigManager
    {
        private const string CONFIG_PATH = "Configs/Blasters/Blasters";

        private List<BlasterConfig> _configs = new List<BlasterConfig>();
        private float _maxBlasterEnergy;

        /// <summary>
        /// A missing data file leaves the configurations as they were.
        /// </summary>
        public void Initialize()
        {
            TextAsset asset = Resources.Load(CONFIG_PATH, typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                _configs = JsonConvert.DeserializeObject<List<BlasterConfig>>(asset.text);
            }
            _maxBlasterEnergy = 0;
            foreach (BlasterConfig config in _configs)
            {
                foreach (BlasterLevels level in config.levels)
                {
                    _maxBlasterEnergy = Mathf.Max(_maxBlasterEnergy, level.Energy);
                }
            }
        }

        /// <summary>
        /// The most energy any blaster has at any level; the scale of the shop's energy bars.
        /// </summary>
        public float MaxBlasterEnergy
        {
            get { return _maxBlasterEnergy; }
        }

        public List<BlasterConfig> GetBlasterConfigs()
        {
            return _configs;
        }

        public BlasterConfig GetBlusterConfiguration(BlasterType type)
        {
            return _configs.Find(config => config.type == type);
        }

        /// <summary>
        /// The blaster's stats at the level, or null for an unknown blaster or a level it does not
        /// have.
        /// </summary>
        public BlasterLevels GetBlasterParams(BlasterType type, int level)
        {
            BlasterConfig config = GetBlusterConfiguration(type);
            if (config == null || level < 0 || level >= config.levels.Count)
            {
                return null;
            }
            return config.levels[level];
        }

        /// <summary>
        /// The gold price of the blaster at the level; 0 for an unknown blaster or a level it does
        /// not have.
        /// </summary>
        public float GetBlasterPriceGold(BlasterType type, int level)
        {
            BlasterLevels levels = GetBlasterParams(type, level);
            return levels != null ? levels.priceGold : 0;
        }

        public float GetBlasterPriceGems(BlasterType type, int level)
        {
            BlasterLevels levels = GetBlasterParams(type, level);
            return levels != null ? levels.priceGems : 0;
        }

        /// <summary>
        /// The store's product sold for the blaster at the level, or an empty string when it is
        /// bought with gold or gems.
        /// </summary>
        public string GetBlasterInApp(BlasterType type, int level)
        {
            BlasterLevels levels = GetBlasterParams(type, level);
            return levels != null && levels.productId != null ? levels.productId : string.Empty;
        }

        /// <summary>
        /// The kind of blaster of that name (as the data writes it, case and all), or None.
        /// </summary>
        public BlasterType GetBlasterTypeByName(string name)
        {
            BlasterType type;
            return Enum.TryParse(name, out type) && Enum.IsDefined(typeof(BlasterType), name) ? type : BlasterType.None;
        }
    }
}
