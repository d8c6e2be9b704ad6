using System.Collections.Generic;

namespace Mivezo.Configuration
{
    /// <summary>
    /// A kind of slug and its upgrade levels, indexed by the item's level.
    /// </summary>
    public class SlugConfig : BaseConfig
    {
        public SlugType type;
        public string slugName = string.Empty;
        public string gameNetworkPrefab = string.Empty;
        public List<SlugLevels> levels = new List<SlugLevels>();
    }
}
