namespace Mivezo.Game.Mission
{
    /// <summary>
    /// The counts of a mission: the enemies killed and the time played.
    /// </summary>
    public class MissionStatistics
    {
        private int _killedEnemyCount;
        private float _time;

        public int KilledEnemyCount
        {
            get { return _killedEnemyCount; }
            set { _killedEnemyCount = value; }
        }

        public float Time
        {
            get { return _time; }
            set { _time = value; }
        }
    }
}
