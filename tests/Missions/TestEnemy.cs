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
            prefab.AddComponent<TestEnemy>();
            return prefab;
        }

        public void Kill()
        {
            OnDamage(Model.MaxHealth * 10f);
        }
    }
}
