/*
 * Describes a foe by its unit name, prefab names and per-level settings. It also defines the slug
 * type and level pair that each foe level lists among its used slugs.
 */
using System.Collections.Generic;

namespace Mivezo.Configuration
{
    public class FoeConfig : BaseConfig
    {
        public string unitName = string.Empty;
        public string gamePrefab = string.Empty;
        public string uiPrefab = string.Empty;
        public List<FoeLevels> levels = new List<FoeLevels>();

        /// <summary>
        /// Builds a new empty levels list, so each instance gets its own list.
        /// </summary>
        public FoeConfig()
        {
            levels = new List<FoeLevels>();
        }
    }

    /// <summary>
    /// Ties one slug type to a level, set together through the constructor.
    /// </summary>
    public class UnitSlugConfigContainer
    {
        public SlugType slugType;
        public int level;

        public UnitSlugConfigContainer(SlugType type, int lvl)
        {
            slugType = type;
            level = lvl;
        }
    }
}
