using System;
using System.Collections.Generic;
using Mivezo.Game.Units;
using UnityEngine;

namespace Mivezo.Game.Wave
{
    /// <summary>
    /// Brings a level's units to life from their prefabs at its spawn points, in turn, and tells
    /// the listeners of each one born. The units it spawned stay counted while they live.
    /// </summary>
    public abstract class Spawner : MonoBehaviour
    {
        [SerializeField]
        private Transform[] _spawnPoints;

        private readonly List<UnitController> _units = new List<UnitController>();
        private int _nextSpawnPoint;

        public event Action<UnitController> OnUnitBornEvent;

        /// <summary>
        /// Whether the spawner has brought out every unit it has to.
        /// </summary>
        public abstract bool IsAllWaveFinish { get; }

        /// <summary>
        /// The units it spawned that are still alive.
        /// </summary>
        public int AliveCount
        {
            get
            {
                _units.RemoveAll(unit => unit == null || unit.Model == null || unit.Model.IsDead());
                return _units.Count;
            }
        }

        protected UnitController Spawn(GameObject prefab)
        {
            Transform point = NextSpawnPoint();
            GameObject unitObject = Instantiate(prefab, point.position, point.rotation) as GameObject;
            unitObject.SetActive(true);
            UnitController unit = unitObject.GetComponent<UnitController>();
            if (unit == null)
            {
                Debug.LogWarning(GetType().Name + ": the prefab " + prefab.name + " has no unit");
                return null;
            }
            _units.Add(unit);
            if (OnUnitBornEvent != null)
            {
                OnUnitBornEvent(unit);
            }
            return unit;
        }

        private Transform NextSpawnPoint()
        {
            if (_spawnPoints == null || _spawnPoints.Length == 0)
            {
                return transform;
            }
            Transform point = _spawnPoints[_nextSpawnPoint % _spawnPoints.Length];
            _nextSpawnPoint++;
            return point;
        }
    }
}
