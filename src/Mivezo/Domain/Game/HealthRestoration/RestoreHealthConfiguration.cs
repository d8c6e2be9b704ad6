/*
 * Concrete health configuration stored in RestoreHealthConfiguration.cfg as a JSON dictionary from
 * type name to RestoreHealthData. Entries are fetched by enum through the base class's lazy
 * lookup. Heal prices come from the per-unit configuration managers on the GameConfiguration
 * singleton, and the remaining methods scan all entries for pending restores.
 */
using System;
using System.Collections.Generic;
using CytaVan.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Domain.Game.HealthRestoration
{
    using Mivezo.Configuration;

    public class RestoreHealthConfiguration : AbstractHealthConfiguration
    {
        private Dictionary<string, RestoreHealthData> _configs = new Dictionary<string, RestoreHealthData>();

        protected override string CONFIGURATION_FILE_NAME
        {
            get { return "RestoreHealthConfiguration.cfg"; }
        }

        protected override string GetJSONObject()
        {
            return JsonConvert.SerializeObject(_configs);
        }

        protected override void LoadFromJSON(string str)
        {
            // Replaces the whole dictionary, so entries created before a reload are dropped unless
            // they were saved.
            _configs = JsonConvert.DeserializeObject<Dictionary<string, RestoreHealthData>>(str);
        }

        protected override void InitDefaultValues()
        {
            
        }

        public AbstractHealthData GetHealthConfiguration(Enum type)
        {
            // The key is the enum value's name, for example a value named Scout is stored under
            // "Scout", so values of different enum types that share a name also share one entry.
            return GetHealthConfiguration(type.ToString(), ref _configs);
        }

        public float GetHealPrice (AllyType type, int level)
        {
            float price = CytaVan.Core.MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetAlliesConfigurationLevel(type, level).restorationPrice;
            return price;
        }

        public float GetHealPrice(SlugType type, int level)
        {
			float price = CytaVan.Core.MonoSingleton<GameConfiguration>.Instance.SlugConfigManager.GetSlugParams(type, level).restorationPrice;
            return price;
        }

        public float GetHealPrice(BlasterType type, int level)
        {
            float price = CytaVan.Core.MonoSingleton<GameConfiguration>.Instance.BlasterConfigManager.GetBlasterParams(type, level).restorationPrice;
            return price;
        }

        public TimeSpan GetSmallestRestoreTime()
        {
            // An hour from now is the upper bound, and only unrestored entries with an earlier
            // restore time lower it. With none pending, the result is about one hour, and a
            // restore time already past gives a negative span.
            var smallestDateTime = DateTime.UtcNow.AddHours(1);
            
            foreach (var pair in _configs)
            {
                if (!pair.Value.IsFullyRestored && pair.Value.TimeWhenObjectIsRestored < smallestDateTime)
                {
                    smallestDateTime = pair.Value.TimeWhenObjectIsRestored;
                }
            }

            return smallestDateTime - DateTime.UtcNow;
        }

        public Boolean HasItemsToRestore()
        {
            foreach (var pair in _configs)
            {
                if (!pair.Value.IsFullyRestored)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
