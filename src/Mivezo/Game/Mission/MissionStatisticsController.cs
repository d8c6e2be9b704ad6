using System;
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
        private int _eliFiresAll;

        public event Action<SlugType> OnEliFireEvent;
        public event Action<Attacker, UnitController> OnEnemyKilledEvent;

        public MissionStatistics Model
        {
            get { return _model; }
        }

        public int EliFiresAll
        {
            get { return _eliFiresAll; }
        }

        private void Update()
        {
            _model.Time += Time.deltaTime;
        }

        public void OnEliFire(SlugType type)
        {
            _eliFiresAll++;
            if (OnEliFireEvent != null)
            {
                OnEliFireEvent(type);
            }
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
