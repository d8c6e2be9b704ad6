/*
 * Hides the announcement view on its close event; subscribing on enable and unsubscribing on
 * disable keeps one handler per activation.
 */
namespace Mivezo.UI.Popup
{
    using UnityEngine;
    using Configuration;
    using CytaVan.UI;
    using CytaVan.Core;

    public class PopupGuideAnnouncementController : UIController<PopupAnnouncementView>
    {
        protected override void _OnEnable()
        {
            View.OnCloseEvent += OnClose;
        }

        protected override void _OnDisable()
        {
            View.OnCloseEvent -= OnClose;
        }

        private void OnClose()
        {
            View.gameObject.SetActive(false);
        }
    }
}
