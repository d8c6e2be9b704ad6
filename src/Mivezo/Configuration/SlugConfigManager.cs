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
    }
}
