/*
 * Loads all special packs from a JSON text asset in Resources and serves lookups over them. The
 * list stays null until Initialize finds the asset, and every query method needs it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Configuration
{
    public class SpecialPacksConfiguration
    {
        private List<SpecialPacksConfig> SpecialPacks;

        public SpecialPacksConfiguration()
        {
        }

        public void Initialize()
        {
            TextAsset _config = Resources.Load(@"Configs/SpecialPacks/SpecialPacks", typeof(TextAsset)) as TextAsset;
            if (_config != null)
            {
                SpecialPacks = JsonConvert.DeserializeObject<List<SpecialPacksConfig>>(_config.text);
            }
        }

        public SpecialPacksConfig GetSpecialPackById(string id)
        {
            return SpecialPacks.Find(config => config.Id == id);
        }

        /// <summary>
        /// Returns the stored list itself, so callers share and can change the same list.
        /// </summary>
        public List<SpecialPacksConfig> GetAllSpecialPacks()
        {
            return SpecialPacks;
        }

        /// <summary>
        /// Collects every pack whose ShowId is at most the given id, in file order. For example, an
        /// id of 3 includes packs with ShowId 1, 2 and 3 but not 4.
        /// </summary>
        public List<SpecialPacksConfig> GetSpecialPacksById(int id)
        {
            List<SpecialPacksConfig> list = new List<SpecialPacksConfig>();

            foreach (SpecialPacksConfig pack in SpecialPacks)
            {
                if (pack.ShowId <= id)
                {
                    list.Add(pack);
                }
            }

            return list;
        }
    }
}
