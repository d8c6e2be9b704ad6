namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// A sentinel: an enemy on the new AI, which its behaviour tree drives; the values its prefab
    /// gives are its figures.
    /// </summary>
    public class SentinelController : EnemyController
    {
    }
}
