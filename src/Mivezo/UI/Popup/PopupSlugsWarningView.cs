/*
 * View for the slugs warning popup: it starts hidden, Show and Close toggle its active state, and
 * the two buttons only raise events for the controller.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.UI;
    using System;

    public class PopupSlugsWarningView : PopupView
    {
        public event Action OnCheckClickEvent;
        public event Action OnStartClickEvent;

        protected override void OnStart()
        {
            gameObject.SetActive(false);
        }

        private void OnBtnCheckClick()
        {
            if (OnCheckClickEvent != null)
                OnCheckClickEvent();
        }

        private void OnBtnStartClick()
        {
            if (OnStartClickEvent != null)
                OnStartClickEvent();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public override void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
