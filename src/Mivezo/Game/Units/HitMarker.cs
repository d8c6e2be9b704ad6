using System.Collections.Generic;
using UnityEngine;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// The points of a unit that shots aim at (head, body, ...); with none set, the unit itself.
    /// </summary>
    public class HitMarker : MonoBehaviour
    {
        [SerializeField]
        private List<Transform> _markers = new List<Transform>();

        public List<Transform> Markers
        {
            get
            {
                if (_markers.Count == 0)
                {
                    _markers.Add(transform);
                }
                return _markers;
            }
        }

        public Transform GetRandomMarker()
        {
            List<Transform> markers = Markers;
            return markers[Random.Range(0, markers.Count)];
        }
    }
}
