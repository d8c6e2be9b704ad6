using Mivezo.Configuration;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The Lode boss, with the figures of its kind.
    /// </summary>
    public class BossLodeController : BossController
    {
        public override EnemyType mEnemyType
        {
            get { return EnemyType.Lode; }
        }
    }
}
