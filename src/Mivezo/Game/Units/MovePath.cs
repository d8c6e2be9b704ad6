using System.Collections.Generic;
using UnityEngine;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// The points of a way a unit walks once, in order; past the last, the last.
    /// </summary>
    public class MovePath : MonoBehaviour
    {
        [SerializeField]
        private List<Transform> _points = new List<Transform>();

        public int GetPointCount()
        {
            return _points.Count;
        }

        public Transform GetNextPoint(int index)
        {
            if (_points.Count == 0)
            {
                return null;
            }
            return _points[Mathf.Clamp(index, 0, _points.Count - 1)];
        }
    }
}
