namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The Twist boss; the values its prefab gives are its figures.
    /// </summary>
    public class BossTwistController : BossController
    {
    }
}
