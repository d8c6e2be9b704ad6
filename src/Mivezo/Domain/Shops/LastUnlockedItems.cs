/*
 * Records the most recently unlocked armor, blaster, slug, assistant and foe. The constructor
 * gives each a starting value, with None for the assistant and an empty string for the foe.
 * Changes to these properties call no CommitAndNotify.
 */
using CytaVan.Domain;
using Mivezo.Configuration;

namespace Mivezo.Domain.Shops
{
    public class LastUnlockedItems : DomainObject
    {
        public LastUnlockedItems()
        {
            Armor = ArmorType.Default;
            Blaster = BlasterType.Default;
            Slug = SlugType.Infurnus;
            Assistant = AllyType.None;
            Foe = string.Empty;
        }

        public ArmorType Armor { get; set; }

        public BlasterType Blaster { get; set; }

        public SlugType Slug { get; set; }

        public AllyType Assistant { get; set; }

        public string Foe { get; set; }
    }
}
