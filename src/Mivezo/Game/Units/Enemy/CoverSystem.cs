using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// Finds the cover of the level that suits a unit hiding from an enemy.
    /// </summary>
    public class CoverSystem : MonoBehaviour
    {
        /// <summary>
        /// How far units look for cover.
        /// </summary>
        public const float COVER_RADIUS = 20f;

        // A cover this near the enemy hides nothing from it.
        private const float MIN_ENEMY_DISTANCE = 3f;

        /// <summary>
        /// The nearest active cover within the radius of the unit that is nearer to the unit than
        /// to the enemy, and not close to the enemy; null when there is none.
        /// </summary>
        public CoverNode GetOptimalNode(Transform unit, Transform enemy, float radius)
        {
            CoverNode best = null;
            float bestDistance = radius * radius;
            foreach (CoverNode node in FindObjectsOfType<CoverNode>())
            {
                if (!node.isActiveAndEnabled)
                {
                    continue;
                }
                float distance = (node.transform.position - unit.position).sqrMagnitude;
                if (distance > bestDistance)
                {
                    continue;
                }
                if (enemy != null)
                {
                    float toEnemy = (node.transform.position - enemy.position).sqrMagnitude;
                    if (toEnemy < MIN_ENEMY_DISTANCE * MIN_ENEMY_DISTANCE || toEnemy <= distance)
                    {
                        continue;
                    }
                }
                best = node;
                bestDistance = distance;
            }
            return best;
        }
    }
}
