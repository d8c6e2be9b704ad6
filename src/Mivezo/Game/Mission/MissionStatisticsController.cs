using System;
using System.Collections.Generic;
using Mivezo.Configuration;
using Mivezo.Game.Units;
using UnityEngine;

namespace Mivezo.Game.Mission
{
    /// <summary>
    /// Counts what happens in a mission: the player's shots by slug and the enemies killed, and tells
    /// the listeners of each.
    /// </summary>
    public class MissionStatisticsController : MonoBehaviour
    {
        private readonly MissionStatistics _model = new MissionStatistics();
        private readonly List<SlugType> _eliFiresAll = new List<SlugType>();

        public event Action<SlugType> OnEliFireEvent;
        public event Action<Attacker, UnitController> OnEnemyKilledEvent;

        public MissionStatistics Model
        {
            get { return _model; }
        }

        /// <summary>
        /// The slug of each of the player's shots, in order.
        /// </summary>
        public List<SlugType> EliFiresAll
        {
            get { return _eliFiresAll; }
        }

        private void Update()
        {
            _model.Time += Time.deltaTime;
        }

        public void OnEliFire(SlugType type)
        {
            _eliFiresAll.Add(type);
            if (OnEliFireEvent != null)
            {
                OnEliFireEvent(type);
            }
        }

        public void OnWaveFinished()
        {
            _model.WaveCount++;
        }

        public void OnEnemyKilled(Attacker attacker, UnitController unit)
        {
            _model.KilledEnemyCount++;
            if (OnEnemyKilledEvent != null)
            {
                OnEnemyKilledEvent(attacker, unit);
            }
        }
    }
}
