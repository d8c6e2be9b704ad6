using Mivezo.Game.Units.Enemy;
using UnityEngine;

namespace Tests.Missions
{
    /// <summary>
    /// An enemy of a level, as the enemies' prefabs hold one (their own classes come later).
    /// </summary>
    public class TestEnemy : EnemyController
    {
        /// <summary>
        /// An inactive prefab of the enemy, as a spawner's scene field would hold it.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.SetActive(false);
            TestEnemy enemy = prefab.AddComponent<TestEnemy>();
            // Its kind has no configuration: the prefab gives its health.
            Scene.Set(enemy, "_useDefaultConfig", false);
            Transform shotPoint = new GameObject("ShotPoint").transform;
            shotPoint.parent = prefab.transform;
            Scene.Set(enemy, "_shotPoint", shotPoint);
            return prefab;
        }

        public void Kill()
        {
            OnDamage(Model.MaxHealth * 10f);
        }
    }
}
