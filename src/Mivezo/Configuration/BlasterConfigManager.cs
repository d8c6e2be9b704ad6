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
    }
}
