using System.Collections.Generic;

namespace Mivezo.Configuration
{
    /// <summary>
    /// A kind of blaster and its upgrade levels, indexed by the item's level.
    /// </summary>
    public class BlasterConfig : BaseConfig
    {
        public BlasterType type;
        public bool canBreak;
        public List<BlasterLevels> levels = new List<BlasterLevels>();
    }
}
