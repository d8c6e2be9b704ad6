using UnityEngine;

namespace Mivezo.Configuration
{
    /// <summary>
    /// The application's own settings.
    /// </summary>
    public class AppConfiguration
    {
        private static AppConfiguration _instance;

        private readonly ShopConfiguration _shopConfig = new ShopConfiguration();

        public static AppConfiguration Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppConfiguration();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The version of this build, as the player sees it.
        /// </summary>
        public static string Version
        {
            get { return Application.version; }
        }

        /// <summary>
        /// What the shop's items cost.
        /// </summary>
        public ShopConfiguration ShopConfig
        {
            get { return _shopConfig; }
        }
    }
}
