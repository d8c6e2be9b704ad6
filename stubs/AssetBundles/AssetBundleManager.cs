// Stand-in for the asset bundle manager: no bundle is ever downloaded here, so the progress of the items
// being downloaded is always empty, which the game reads as all done.
using System.Collections.Generic;

namespace AssetBundles
{
    public class AssetBundleManager
    {
        private static readonly AssetBundleManager _instance = new AssetBundleManager();
        private readonly Dictionary<string, float> _itemsProgress = new Dictionary<string, float>();

        public static AssetBundleManager Instance
        {
            get { return _instance; }
        }

        // Percent done (0 to 100) of each item being downloaded, by name.
        public Dictionary<string, float> itemsProgress
        {
            get { return _itemsProgress; }
        }
    }
}
