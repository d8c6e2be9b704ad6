using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// One stat row of an item's info panel: the bar of the item's value, the bar it is compared
    /// with, and the arrow that tells better or worse.
    /// </summary>
    public class ItemDashboardStats : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIProgressBar _progress = null;

        [SerializeField]
        private tk2dUIProgressBar _progressCompare = null;

        [SerializeField]
        private tk2dSprite _arrow = null;

        public tk2dUIProgressBar Progress
        {
            get { return _progress; }
        }

        public tk2dUIProgressBar ProgressCompare
        {
            get { return _progressCompare; }
        }

        public tk2dSprite Arrow
        {
            get { return _arrow; }
        }
    }
}
