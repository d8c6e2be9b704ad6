using System;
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

        /// <summary>
        /// The gold price of count units of the consumable, at its unit price; 0 for one the data
        /// does not name.
        /// </summary>
        public float GetConsumablePrice(ConsumableType type, int count)
        {
            ConsumableProperties properties = GetConsumableProperties(type);
            return properties != null ? properties.priceData.priceGold * count : 0;
        }

        /// <summary>
        /// The kind of consumable of that name (as the data writes it, case and all), or None.
        /// </summary>
        public ConsumableType GetConsumableTypeByName(string name)
        {
            ConsumableType type;
            return Enum.TryParse(name, out type) && Enum.IsDefined(typeof(ConsumableType), name) ? type : ConsumableType.None;
        }
    }
}
