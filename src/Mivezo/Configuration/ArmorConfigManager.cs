using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Configuration
{
    /// <summary>
    /// The armors' configurations, read from the resources.
    /// </summary>
    public class ArmorConfigManager
    {
        private const string CONFIG_PATH = "Configs/Armors/Armors";

        private Armors _armors = new Armors();

        /// <summary>
        /// A missing data file leaves the configurations as they were.
        /// </summary>
        public void Initialize()
        {
            TextAsset asset = Resources.Load(CONFIG_PATH, typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                _armors = JsonConvert.DeserializeObject<Armors>(asset.text);
            }
        }

        public List<ArmorConfig> GetArmorConfigs()
        {
            return _armors.armorsData;
        }

        public ArmorConfig GetArmorConfiguration(ArmorType type)
        {
            return _armors.armorsData.Find(config => config.type == type);
        }

        /// <summary>
        /// The armor's stats at the level, or null for an unknown armor or a level it does not have.
        /// </summary>
        public ArmorLevels GetArmorParams(ArmorType type, int level)
        {
            ArmorConfig config = GetArmorConfiguration(type);
            if (config == null || level < 0 || level >= config.levels.Count)
            {
                return null;
            }
            return config.levels[level];
        }

        /// <summary>
        /// The gold price of the armor at the level; 0 for an unknown armor or a level it does not
        /// have.
        /// </summary>
        public float GetArmorPriceGold(ArmorType type, int level)
        {
            ArmorLevels levels = GetArmorParams(type, level);
            return levels != null ? levels.priceGold : 0;
        }

        /// <summary>
        /// The kind of armor of that name (as the data writes it, case and all), or None.
        /// </summary>
        public ArmorType GetArmorTypeByName(string name)
        {
            ArmorType type;
            return Enum.TryParse(name, out type) && Enum.IsDefined(typeof(ArmorType), name) ? type : ArmorType.None;
        }
    }
}
