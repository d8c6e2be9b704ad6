namespace Mivezo.Game.Mission
{
    /// <summary>
    /// The counts of a mission: the enemies killed, the waves beaten and the time played.
    /// </summary>
    public class MissionStatistics
    {
        private int _killedEnemyCount;
        private int _waveCount;
        private float _time;

        public int KilledEnemyCount
        {
            get { return _killedEnemyCount; }
            set { _killedEnemyCount = value; }
        }

        public int WaveCount
        {
            get { return _waveCount; }
            set { _waveCount = value; }
        }

        public float Time
        {
            get { return _time; }
            set { _time = value; }
        }
    }
}
