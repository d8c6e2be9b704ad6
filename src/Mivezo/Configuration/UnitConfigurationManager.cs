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

        public FoeConfig GetFoesConfig(EnemyType type)
        {
            FoeConfig config;
            return _units.bossConfigs.TryGetValue(type, out config) ? config : null;
        }

        /// <summary>
        /// The enemy's stats at the level, or null for an unknown enemy or a level it does not have.
        /// </summary>
        public HumanoidLevels GetEnemiesConfigurationLevel(EnemyType type, int level)
        {
            HumanoidConfig config;
            if (!_units.enemyConfigs.TryGetValue(type, out config) || level < 0 || level >= config.levels.Count)
            {
                return null;
            }
            return config.levels[level];
        }

        /// <summary>
        /// The boss's stats and slugs at the level, or null for an unknown boss or a level it does not
        /// have.
        /// </summary>
        public FoeLevels GetFoeConfigurationLevel(EnemyType type, int level)
        {
            FoeConfig config = GetFoesConfig(type);
            if (config == null || level < 0 || level >= config.levels.Count)
            {
                return null;
            }
            return config.levels[level];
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
