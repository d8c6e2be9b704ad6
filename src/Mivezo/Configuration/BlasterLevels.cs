namespace Mivezo.Configuration
{
    /// <summary>
    /// A blaster's stats and price at one upgrade level.
    /// </summary>
    public class BlasterLevels : BasePriceConfig
    {
        public float Damage;
        public float Energy;
        public float FireInterval;
        public float SlugReloadTime;
        public float forceRate;
        public int restorationTimeInMinutes;
        public int restorationPrice;
    }
}
