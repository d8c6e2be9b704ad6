using System.Collections.Generic;
using Mivezo.Configuration;
using UnityEngine;

namespace Mivezo.Game
{
    /// <summary>
    /// Loads the game's prefabs from Resources and keeps them until Clear, which the loading scene
    /// calls between two scenes.
    /// </summary>
    public static class GameFactory
    {
        private const string SLUGS_PATH = "Prefabs/Game/Slugs/";
        private const string BLASTERS_PATH = "Prefabs/Game/Blasters/";
        private const string ENEMY_BLASTERS_PATH = "Prefabs/Game/Blasters/Enemy/";

        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        public static void Clear()
        {
            _prefabs.Clear();
        }

        /// <summary>
        /// The prefab of a fired slug of the type.
        /// </summary>
        public static GameObject GetSlugPrefab(SlugType type)
        {
            return GetPrefab(SLUGS_PATH + type);
        }

        /// <summary>
        /// The model of a blaster of the type, as the player and the bosses hold it.
        /// </summary>
        public static GameObject GetBlasterPrefab(BlasterType type)
        {
            return GetPrefab(BLASTERS_PATH + type);
        }

        /// <summary>
        /// The model of a blaster of the type, as the enemies hold it.
        /// </summary>
        public static GameObject GetEnemyBlasterPrefab(BlasterType type)
        {
            return GetPrefab(ENEMY_BLASTERS_PATH + type);
        }

        private static GameObject GetPrefab(string path)
        {
            GameObject prefab;
            if (!_prefabs.TryGetValue(path, out prefab) || prefab == null)
            {
                prefab = Resources.Load(path) as GameObject;
                _prefabs[path] = prefab;
            }
            return prefab;
        }
    }
}
