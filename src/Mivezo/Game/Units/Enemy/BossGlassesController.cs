using Mivezo.Configuration;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The Glasses boss, with the figures of its kind.
    /// </summary>
    public class BossGlassesController : BossController
    {
        public override EnemyType mEnemyType
        {
            get { return EnemyType.Glasses; }
        }
    }
}
