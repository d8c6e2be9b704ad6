namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// Twist, the boss the story meets; the values its prefab gives are its figures.
    /// </summary>
    public class TwistController : BossController
    {
    }
}
