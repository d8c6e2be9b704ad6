/*
 * Groups the unit configurations into four dictionaries keyed by unit type. Allies and enemies map
 * to HumanoidConfig, animals to AnimalConfig, and bosses to FoeConfig.
 */
using Mivezo.Configuration;
using System.Collections.Generic;

namespace Mivezo.Configuration
{
    public class UnitDictCollection
    {
        public Dictionary<AllyType, HumanoidConfig> alliesConfigs = new Dictionary<AllyType, HumanoidConfig>();
        public Dictionary<AnimalType, AnimalConfig> animalsConfigs = new Dictionary<AnimalType, AnimalConfig>();
        public Dictionary<EnemyType, HumanoidConfig> enemyConfigs = new Dictionary<EnemyType, HumanoidConfig>();
        public Dictionary<EnemyType, FoeConfig> bossConfigs = new Dictionary<EnemyType, FoeConfig>();
    }
}
