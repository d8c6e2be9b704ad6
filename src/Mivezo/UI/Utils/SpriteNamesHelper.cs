using CytaVan.Core;
using Mivezo.Configuration;
using UnityEngine;

namespace Mivezo.UI.Utils
{
    /// <summary>
    /// The names of the UI sprites of the game's items, as their configurations give them.
    /// </summary>
    public static class SpriteNamesHelper
    {
        /// <summary>
        /// The slug's icon, or an empty name for a slug with no configuration.
        /// </summary>
        public static string GetSlugSpriteName(SlugType type)
        {
            SlugConfig config = MonoSingleton<GameConfiguration>.Instance.SlugConfigManager.GetSlugConfiguration(type);
            return config != null ? config.uiIcon : string.Empty;
        }

        /// <summary>
        /// The assistant's icon, or an empty name for an ally with no configuration.
        /// </summary>
        public static string GetAssistantSpriteName(AllyType type)
        {
            HumanoidConfig config = MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetAlliesConfig(type);
            return config != null ? config.uiIcon : string.Empty;
        }

        /// <summary>
        /// The consumable's icon, or an empty name for one with no configuration.
        /// </summary>
        public static string GetConsumableSpriteName(ConsumableType type)
        {
            ConsumableProperties config = MonoSingleton<GameConfiguration>.Instance.ConsumableConfigurationManager.GetConsumableProperties(type);
            return config != null ? config.baseData.uiIcon : string.Empty;
        }

        /// <summary>
        /// The arena foe's icon, or an empty name for a foe with no configuration.
        /// </summary>
        public static string GetFoeSpriteName(EnemyType type)
        {
            FoeConfig config = MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetFoesConfig(type);
            return config != null ? config.uiIcon : string.Empty;
        }

        /// <summary>
        /// The icon of the platform's game service: Game Center on Apple's devices, Google Play
        /// Games elsewhere.
        /// </summary>
        public static string GetGameCenterIcon()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS)
            {
                return "icon_game_center";
            }
            return "icon_google_play_games";
        }
    }
}
