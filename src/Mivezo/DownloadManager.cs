using System;
using CytaVan.Core;
using Mivezo.Scene;
using Mivezo.UI.Downloading;

namespace Mivezo
{
    /// <summary>
    /// Downloads the asset bundles that a scene needs while the loading scene shows their progress,
    /// then goes on to that scene.
    /// </summary>
    public class DownloadManager : DonDestroyMonoSingleton<DownloadManager>
    {
        public DownloadingController DownloadingController { get; set; }

        public int bundlesToDownload { get; private set; }

        public int numberOfDownloadedBundles { get; private set; }

        /// <summary>
        /// Raised with a bundle's name once it is downloaded.
        /// </summary>
        public event Action<string> finishedBundleLoading;

        /// <summary>
        /// With an empty bundle list only the loading scene and the move to nextScene are used.
        /// </summary>
        public void LoadBundlesWithDownloadScene(string[] bundles, Type nextScene)
        {
            bundlesToDownload = bundles.Length;
            numberOfDownloadedBundles = 0;
            SceneLoader.LoadScene(nextScene, true);
        }
    }
}
