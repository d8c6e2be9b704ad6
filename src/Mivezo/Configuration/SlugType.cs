namespace Mivezo.Configuration
{
    /// <summary>
    /// The kinds of slugs: those the player fires, their ghoul forms and the enemies' slug.
    /// </summary>
    public enum SlugType
    {
        None = 0,
        Infurnus = 1,
        Arachnet = 2,
        Geoshard = 3,
        Flopper = 4,
        Thresher = 5,
        Crystalid = 6,
        ThresherGhoul = 7,
        CrystalidGhoul = 8,
        EnemySlug = 9,
        InfurnusGhoul = 10,

        /// <summary>
        /// Not a slug: it stands for the slugs' kinds at large, as when an arena object takes a hit
        /// of any slug but the flopper.
        /// </summary>
        Size = 11,

        /// <summary>
        /// The name an arena object gives None.
        /// </summary>
        NONE = None
    }
}
