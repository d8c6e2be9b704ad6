using Mivezo.Configuration;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The Shorty boss, with the figures of its kind.
    /// </summary>
    public class BossShortyController : BossController
    {
        public override EnemyType mEnemyType
        {
            get { return EnemyType.Shorty; }
        }
    }
}
