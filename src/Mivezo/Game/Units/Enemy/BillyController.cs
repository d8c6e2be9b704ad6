namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// Billy, the boss the story meets; the values its prefab gives are its figures.
    /// </summary>
    public class BillyController : BossController
    {
    }
}
