using UnityEngine;

namespace Mivezo.Configuration
{
    /// <summary>
    /// The application's own settings.
    /// </summary>
    public class AppConfiguration
    {
        /// <summary>
        /// The version of this build, as the player sees it.
        /// </summary>
        public static string Version
        {
            get { return Application.version; }
        }
    }
}
