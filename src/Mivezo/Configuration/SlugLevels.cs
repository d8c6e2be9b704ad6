namespace Mivezo.Configuration
{
    /// <summary>
    /// A slug's stats and price at one upgrade level.
    /// </summary>
    public class SlugLevels : BasePriceConfig
    {
        public float Damage;
        public float ProjectileSpeed;
        public float HittingArea;
        public float CallDown;
        public float forceRate;
        public int restorationTimeInMinutes;
        public int restorationPrice;
    }
}
