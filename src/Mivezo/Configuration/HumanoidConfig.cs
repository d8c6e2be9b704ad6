using System.Collections.Generic;

namespace Mivezo.Configuration
{
    /// <summary>
    /// An ally or an enemy and its levels, indexed by the unit's level.
    /// </summary>
    public class HumanoidConfig : BaseConfig
    {
        public List<HumanoidLevels> levels = new List<HumanoidLevels>();
    }
}
