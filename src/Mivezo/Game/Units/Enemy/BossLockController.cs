using Mivezo.Configuration;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The Lock boss, with the figures of its kind.
    /// </summary>
    public class BossLockController : BossController
    {
        public override EnemyType mEnemyType
        {
            get { return EnemyType.Lock; }
        }
    }
}
