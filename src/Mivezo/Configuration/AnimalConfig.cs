using System.Collections.Generic;

namespace Mivezo.Configuration
{
    /// <summary>
    /// An animal and its levels, indexed by the animal's level.
    /// </summary>
    public class AnimalConfig : BaseConfig
    {
        public List<AnimalLevels> levels = new List<AnimalLevels>();
    }
}
