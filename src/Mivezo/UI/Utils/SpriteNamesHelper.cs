using CytaVan.Core;
using Mivezo.Configuration;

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
        /// The icon of the platform's game service: Game Center on Apple's devices, Google Play
        /// Games elsewhere.
        /// </summary>
        public static string GetGameCenterIcon()
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.tvOS)
            {
                return "icon_game_center";
            }
            return "icon_google_play_games";
        }
    }
}
