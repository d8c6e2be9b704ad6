using System.Collections.Generic;
using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// A cover of the level and the spots behind it where a unit can hide.
    /// </summary>
    public class CoverNode : MonoBehaviour
    {
        [SerializeField]
        private List<Transform> _hidePoints = new List<Transform>();

        private int _nextPoint;

        /// <summary>
        /// The next of its spots within the radius of the position, in turn, so units that come one
        /// after another take different spots; the cover itself when no spot is that near.
        /// </summary>
        public Transform GetNextPathPoint(Vector3 position, float radius)
        {
            for (int i = 0; i < _hidePoints.Count; i++)
            {
                int index = (_nextPoint + i) % _hidePoints.Count;
                Transform point = _hidePoints[index];
                if (point != null && (point.position - position).sqrMagnitude <= radius * radius)
                {
                    _nextPoint = (index + 1) % _hidePoints.Count;
                    return point;
                }
            }
            return transform;
        }
    }
}
