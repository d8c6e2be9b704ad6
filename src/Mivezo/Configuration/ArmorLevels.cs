namespace Mivezo.Configuration
{
    /// <summary>
    /// An armor's stats and price at one upgrade level.
    /// </summary>
    public class ArmorLevels : BasePriceConfig
    {
        public float DamageAbsorption;
        public float SpeedRatio;
        public float forceRate;
    }
}
