using System.Collections.Generic;
using Mivezo.Domain.Game.UI;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Configuration
{
    /// <summary>
    /// The levels' configurations, read from the resources, by the name of the level's scene
    /// controller class.
    /// </summary>
    public class LevelsConfigurationManager
    {
        private const string CONFIG_PATH = "Configs/Levels/Levels";

        private List<LevelProperties> _configs = new List<LevelProperties>();

        /// <summary>
        /// A missing data file leaves the configurations as they were.
        /// </summary>
        public void Initialize()
        {
            TextAsset asset = Resources.Load(CONFIG_PATH, typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                _configs = JsonConvert.DeserializeObject<List<LevelProperties>>(asset.text);
            }
        }

        /// <summary>
        /// The level's configuration; a level the data does not name gives no rewards and no texts.
        /// </summary>
        public LevelProperties GetLevelProperties(string scene)
        {
            return _configs.Find(config => config.scene == scene) ?? new LevelProperties { scene = scene };
        }

        /// <summary>
        /// The text key of the level's objective of that index, or an empty string when it has none.
        /// </summary>
        public string GetObjectiveDescription(string scene, int objective)
        {
            List<string> descriptions = GetLevelProperties(scene).objectiveDescriptions;
            if (objective < 0 || objective >= descriptions.Count)
            {
                return string.Empty;
            }
            return descriptions[objective];
        }

        /// <summary>
        /// The text key of the level's title, or an empty string for a level the data does not name.
        /// </summary>
        public string GetLevelDesc(string scene)
        {
            return GetLevelProperties(scene).levelDesc;
        }

        /// <summary>
        /// The ids of the level's recommendations; empty for a level that has none.
        /// </summary>
        public List<string> GetLevelRecommendationsList(string scene)
        {
            return GetLevelProperties(scene).recommendations;
        }

        /// <summary>
        /// The id of the special pack offered for the level, or an empty string.
        /// </summary>
        public string GetLevelSpecialPack(string scene)
        {
            return GetLevelProperties(scene).specialPack;
        }

        /// <summary>
        /// The name of the level whose completion unlocks the foe, or an empty string for a foe no
        /// level unlocks.
        /// </summary>
        public string GetLevelWhenBossWillUnlocked(string boss)
        {
            LevelProperties level = _configs.Find(config => config.unlocksBosses.Contains(boss));
            return level != null ? level.name : string.Empty;
        }
    }
}
