using System.Collections.Generic;

namespace Mivezo.Configuration
{
    /// <summary>
    /// A kind of armor and its upgrade levels, indexed by the item's level.
    /// </summary>
    public class ArmorConfig : BaseConfig
    {
        public ArmorType type;
        public List<ArmorLevels> levels = new List<ArmorLevels>();
    }
}
