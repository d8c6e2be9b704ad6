/*
 * Holds the settings for one level of a humanoid unit: blaster, armor, melee damage, restoration
 * timing and cost, and avatar and material paths. FoeLevels adds the slugs a foe uses on top of
 * this.
 */
namespace Mivezo.Configuration
{
    public class HumanoidLevels : BaseUnitConfig
    {
        public int BlasterLevel;

        public ArmorType ArmorType;

        public int ArmorLevel;

        public string Avatar;

        public float MeleeDamage = 1.5f;

        public BlasterType BlasterType = BlasterType.Default;

        public float forceRate = -1f;

        public int restorationTimeInMinutes = 30;
        public int restorationPrice = 100;

        public string MaterialPath = string.Empty;
    }

    /// <summary>
    /// Lists the slug type and level pairs on top of the humanoid level settings.
    /// </summary>
    public class FoeLevels : HumanoidLevels
    {
        public System.Collections.Generic.List<UnitSlugConfigContainer> usedSlugs = new System.Collections.Generic.List<UnitSlugConfigContainer>();
    }

}
