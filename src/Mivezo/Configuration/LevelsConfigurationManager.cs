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
    }
}
