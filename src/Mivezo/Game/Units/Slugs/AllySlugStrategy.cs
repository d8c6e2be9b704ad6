namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// The way of a slug fired by the player or an ally: it hits the enemies', neutral and passive
    /// layers it is given.
    /// </summary>
    public class AllySlugStrategy : SlugStrategy
    {
        public AllySlugStrategy(SlugController controller, int[] layers) : base(controller, layers)
        {
        }
    }
}
