using System.Collections.Generic;
using UnityEngine;

namespace Mivezo.Game
{
    /// <summary>
    /// Loads the game's prefabs from Resources and keeps them until Clear, which the loading scene
    /// calls between two scenes.
    /// </summary>
    public static class GameFactory
    {
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        public static void Clear()
        {
            _prefabs.Clear();
        }
    }
}
