using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI
{
    /// <summary>
    /// A tab's button: its selected look while its tab is open, its plain look otherwise.
    /// </summary>
    public class TabIconView : UIView
    {
        [SerializeField]
        private GameObject _activeState;

        [SerializeField]
        private GameObject _inactiveState;

        public void SetActive(bool active)
        {
            if (_activeState != null)
            {
                _activeState.SetActive(active);
            }

            if (_inactiveState != null)
            {
                _inactiveState.SetActive(!active);
            }
        }
    }
}
