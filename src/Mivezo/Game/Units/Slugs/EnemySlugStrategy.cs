namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// The way of a slug fired by an enemy: it hits the allies', neutral and passive layers it is
    /// given.
    /// </summary>
    public class EnemySlugStrategy : SlugStrategy
    {
        public EnemySlugStrategy(SlugController controller, int[] layers) : base(controller, layers)
        {
        }
    }
}
