using Mivezo.Configuration;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// Kord, met as a boss.
    /// </summary>
    public class BossKordController : BossController
    {
        public override EnemyType mEnemyType
        {
            get { return EnemyType.BossKord; }
        }
    }
}
