using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Configuration
{
    /// <summary>
    /// The units' configurations (allies, animals, enemies and bosses), read from the resources.
    /// </summary>
    public class UnitConfigurationManager
    {
        private const string CONFIG_PATH = "Configs/Units/Units";

        private UnitDictCollection _units = new UnitDictCollection();

        /// <summary>
        /// A missing data file leaves the configurations as they were.
        /// </summary>
        public void Initialize()
        {
            TextAsset asset = Resources.Load(CONFIG_PATH, typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                _units = JsonConvert.DeserializeObject<UnitDictCollection>(asset.text);
            }
        }

        public HumanoidConfig GetAlliesConfig(AllyType type)
        {
            HumanoidConfig config;
            return _units.alliesConfigs.TryGetValue(type, out config) ? config : null;
        }

        /// <summary>
        /// The ally's stats at the level, or null for an unknown ally or a level it does not have.
        /// </summary>
        public HumanoidLevels GetAlliesConfigurationLevel(AllyType type, int level)
        {
            HumanoidConfig config = GetAlliesConfig(type);
            if (config == null || level < 0 || level >= config.levels.Count)
            {
                return null;
            }
            return config.levels[level];
        }

        /// <summary>
        /// The levels of every assistant, from the first up to the given one.
        /// </summary>
        public List<HumanoidLevels> GetAssistantConfigurationsLevels(int level)
        {
            List<HumanoidLevels> levels = new List<HumanoidLevels>();
            foreach (HumanoidConfig config in _units.alliesConfigs.Values)
            {
                for (int index = 0; index <= level && index < config.levels.Count; index++)
                {
                    levels.Add(config.levels[index]);
                }
            }
            return levels;
        }

        /// <summary>
        /// The enemy's stats at the level. An enemy is met at the level of the player's slugs,
        /// which may pass the enemy's last level: that gives the last one. Null for an unknown enemy.
        /// </summary>
        public HumanoidLevels GetEnemiesConfigurationLevel(EnemyType type, int level)
        {
            HumanoidConfig config;
            if (!_units.enemyConfigs.TryGetValue(type, out config) || config.levels.Count == 0)
            {
                return null;
            }
            return config.levels[Mathf.Clamp(level, 0, config.levels.Count - 1)];
        }

        /// <summary>
        /// The foe's stats at the level, the last one for a level past it, as for enemies.
        /// </summary>
        public FoeLevels GetFoeConfigurationLevel(EnemyType type, int level)
        {
            FoeConfig config = GetFoesConfig(type);
            if (config == null || config.levels.Count == 0)
            {
                return null;
            }
            return config.levels[Mathf.Clamp(level, 0, config.levels.Count - 1)];
        }

        /// <summary>
        /// The kind of ally of that name (as the data writes it, case and all), or None.
        /// </summary>
        public AllyType GetAssistantTypeByName(string name)
        {
            AllyType type;
            return Enum.TryParse(name, out type) && Enum.IsDefined(typeof(AllyType), name) ? type : AllyType.None;
        }

        /// <summary>
        /// The kind of enemy of that name (as the data writes it, case and all), or None.
        /// </summary>
        public EnemyType GetEnemyTypeByName(string name)
        {
            EnemyType type;
            return Enum.TryParse(name, out type) && Enum.IsDefined(typeof(EnemyType), name) ? type : EnemyType.None;
        }

        public FoeConfig GetFoesConfig(EnemyType type)
        {
            FoeConfig config;
            return _units.bossConfigs.TryGetValue(type, out config) ? config : null;
        }

        public AnimalLevels GetAnimalsConfigurationLevel(AnimalType type, int level)
        {
            AnimalConfig config;
            if (!_units.animalsConfigs.TryGetValue(type, out config) || level < 0 || level >= config.levels.Count)
            {
                return null;
            }
            return config.levels[level];
        }
    }
}
