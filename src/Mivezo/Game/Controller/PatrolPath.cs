using System.Collections.Generic;
using UnityEngine;

namespace Mivezo.Game.Controller
{
    /// <summary>
    /// The points a unit patrols, in order; past the last it starts over.
    /// </summary>
    public class PatrolPath : MonoBehaviour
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
            return _points[index % _points.Count];
        }
    }
}
