namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// Nacho, the boss the story meets; the values its prefab gives are its figures.
    /// </summary>
    public class NachoController : BossController
    {
    }
}
