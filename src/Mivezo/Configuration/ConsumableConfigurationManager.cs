using System.Collections.Generic;
using CytaVan.Core;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Configuration
{
    /// <summary>
    /// The consumables' configurations, read from the resources.
    /// </summary>
    public class ConsumableConfigurationManager
    {
        private const string CONFIG_PATH = "Configs/Consumables/Consumables";

        private List<ConsumableProperties> _configs = new List<ConsumableProperties>();

        /// <summary>
        /// A missing data file leaves the configurations as they were.
        /// </summary>
        public void Initialize()
        {
            TextAsset asset = Resources.Load(CONFIG_PATH, typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                _configs = JsonConvert.DeserializeObject<List<ConsumableProperties>>(asset.text);
            }
        }

        /// <summary>
        /// The consumable's configuration, or null for one the data does not name.
        /// </summary>
        public ConsumableProperties GetConsumableProperties(ConsumableType type)
        {
            return _configs.Find(config => config.type == type);
        }
    }
}
