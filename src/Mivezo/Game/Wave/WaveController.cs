using System;
using UnityEngine;

namespace Mivezo.Game.Wave
{
    /// <summary>
    /// Sends a level's waves one after another: each wave comes once the one before is beaten (all
    /// its units dead), after its delay. The first comes when the controller starts.
    /// </summary>
    public class WaveController : Spawner
    {
        [SerializeField]
        private WaveSettings[] _waves = new WaveSettings[0];

        private int _currentWaveIndex;
        private int _spawnedWaves;
        private bool _waveAlive;
        private float _nextWaveTime;

        /// <summary>
        /// Tells the number (from 1) of each wave beaten.
        /// </summary>
        public event Action<int> OnWaveFinishedEvent;

        public override bool IsAllWaveFinish
        {
            get { return _currentWaveIndex >= WaveCount && !_waveAlive; }
        }

        public virtual int WaveCount
        {
            get { return _waves.Length; }
        }

        /// <summary>
        /// The waves start over from the first.
        /// </summary>
        public void ResetCurrentWaveIndex()
        {
            _currentWaveIndex = 0;
        }

        protected virtual void Start()
        {
            ScheduleNextWave();
        }

        protected virtual void Update()
        {
            if (_waveAlive)
            {
                if (AliveCount > 0)
                {
                    return;
                }
                _waveAlive = false;
                OnWaveFinished(_spawnedWaves);
                ScheduleNextWave();
            }
            if (_currentWaveIndex < WaveCount && Time.time >= _nextWaveTime)
            {
                SpawnWave(GetWave(_currentWaveIndex));
                _currentWaveIndex++;
                _spawnedWaves++;
                _waveAlive = true;
            }
        }

        protected virtual WaveSettings GetWave(int index)
        {
            return _waves[index];
        }

        protected virtual void OnWaveFinished(int wave)
        {
            if (OnWaveFinishedEvent != null)
            {
                OnWaveFinishedEvent(wave);
            }
        }

        private void ScheduleNextWave()
        {
            if (_currentWaveIndex < WaveCount)
            {
                _nextWaveTime = Time.time + GetWave(_currentWaveIndex).delay;
            }
        }

        private void SpawnWave(WaveSettings wave)
        {
            foreach (GameObject prefab in wave.units)
            {
                if (prefab != null)
                {
                    Spawn(prefab);
                }
            }
        }
    }
}
