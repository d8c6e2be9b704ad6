using CytaVan.Core;

namespace Mivezo.Configuration
{
    /// <summary>
    /// A kind of consumable: what the shop shows of it, its price and what it gives.
    /// </summary>
    public class ConsumableProperties
    {
        public ConsumableType type;
        public BaseConfig baseData = new BaseConfig();
        public BasePriceConfig priceData = new BasePriceConfig();
        public float Health;
        public float Radius;
    }
}
