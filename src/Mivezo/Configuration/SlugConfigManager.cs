using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Configuration
{
    /// <summary>
    /// The slugs' configurations, read from the resources.
    /// </summary>
    public class SlugConfigManager
    {
        private const string CONFIG_PATH = "Configs/Slugs/Slugs";

        private List<SlugConfig> _configs = new List<SlugConfig>();

        /// <summary>
        /// A missing data file leaves the configurations as they were.
        /// </summary>
        public void Initialize()
        {
            TextAsset asset = Resources.Load(CONFIG_PATH, typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                _configs = JsonConvert.DeserializeObject<List<SlugConfig>>(asset.text);
            }
        }

        public List<SlugConfig> GetSlugConfigs()
        {
            return _configs;
        }

        public SlugConfig GetSlugConfiguration(SlugType type)
        {
            return _configs.Find(config => config.type == type);
        }

        /// <summary>
        /// The slug's stats at the level, or null for an unknown slug or a level it does not have.
        /// </summary>
        public SlugLevels GetSlugParams(SlugType type, int level)
        {
            SlugConfig config = GetSlugConfiguration(type);
            if (config == null || level < 0 || level >= config.levels.Count)
            {
                return null;
            }
            return config.levels[level];
        }

        /// <summary>
        /// The gold price of the slug at the level; 0 for an unknown slug or a level it does not have.
        /// </summary>
        public float GetSlugPriceGold(SlugType type, int level)
        {
            SlugLevels levels = GetSlugParams(type, level);
            return levels != null ? levels.priceGold : 0;
        }

        /// <summary>
        /// The kind of slug of that name (as the data writes it, case and all), or None.
        /// </summary>
        public SlugType GetSlugTypeByName(string name)
        {
            SlugType type;
            return Enum.TryParse(name, out type) && Enum.IsDefined(typeof(SlugType), name) ? type : SlugType.None;
        }
    }
}
