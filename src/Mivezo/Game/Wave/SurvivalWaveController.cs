using CytaVan.Core;
using Mivezo.Game.Mission;
using UnityEngine;

namespace Mivezo.Game.Wave
{
    /// <summary>
    /// The waves of a survival level, which never end: its waves come in turn, over and over, and
    /// each round brings every unit of a wave once more than the round before. Each wave beaten is
    /// counted in the mission's statistics.
    /// </summary>
    public class SurvivalWaveController : WaveController
    {
        [SerializeField]
        private WaveSettings[] _survivalWaves = new WaveSettings[0];

        public override int WaveCount
        {
            get { return _survivalWaves.Length > 0 ? int.MaxValue : 0; }
        }

        protected override WaveSettings GetWave(int index)
        {
            WaveSettings settings = _survivalWaves[index % _survivalWaves.Length];
            int round = index / _survivalWaves.Length + 1;
            WaveSettings wave = new WaveSettings();
            wave.delay = settings.delay;
            wave.units = new GameObject[settings.units.Length * round];
            for (int i = 0; i < wave.units.Length; i++)
            {
                wave.units[i] = settings.units[i % settings.units.Length];
            }
            return wave;
        }

        protected override void OnWaveFinished(int wave)
        {
            MonoSingleton<MissionStatisticsController>.Instance.OnWaveFinished();
            base.OnWaveFinished(wave);
        }
    }
}
