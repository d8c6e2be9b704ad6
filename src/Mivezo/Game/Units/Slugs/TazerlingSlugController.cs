namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// The Tazerling's shot: a slug that flies and hits as every slug does.
    /// </summary>
    public class TazerlingSlugController : SlugController
    {
    }
}
