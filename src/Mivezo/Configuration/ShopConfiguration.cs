using CytaVan.Core;

namespace Mivezo.Configuration
{
    /// <summary>
    /// The shop's prices of the items, as the game's configuration gives them.
    /// </summary>
    public class ShopConfiguration
    {
        /// <summary>
        /// The assistant's price at the level; its game price is unset for an assistant or a level
        /// the configuration does not have.
        /// </summary>
        public ShopItemConfiguration GetAssistantConfig(AllyType type, int level)
        {
            HumanoidLevels levels = MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetAlliesConfigurationLevel(type, level);
            ShopItemConfiguration config = new ShopItemConfiguration();
            if (levels != null)
            {
                config.GamePrice = levels.priceGold;
            }
            return config;
        }
    }
}
