namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The Billy boss; the values its prefab gives are its figures.
    /// </summary>
    public class BossBillyController : BossController
    {
    }
}
