using CytaVan.UI;

namespace Mivezo.UI
{
    /// <summary>
    /// A tab's button, shown selected while its tab is the open one.
    /// </summary>
    public class TabIconController : UIController<TabIconView>
    {
        private bool _active;

        public bool Active
        {
            get { return _active; }
            set
            {
                _active = value;
                View.SetActive(value);
            }
        }
    }
}
