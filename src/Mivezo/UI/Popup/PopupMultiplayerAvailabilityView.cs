/*
 * Holds the multiplayer availability popup, which starts hidden and opens in one of two states by
 * toggling its available and unavailable child objects. Button handlers only raise events and
 * leave the scene changes to the controller.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.Core;
    using CytaVan.UI;
    using UnityEngine;

    public class PopupMultiplayerAvailabilityView : CytaVan.UI.PopupView
    {
        [SerializeField]
        private GameObject _multiplayerAvailable;
        [SerializeField]
        private GameObject _multiplayerUnAvailable;

        public event System.Action OnCloseEvent;
        public event System.Action OnCampaignEvent;
        public event System.Action OnMultiplayerEvent;

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        public void OnBtnCloseClick()
        {
            Close();
        }

        protected override void OnStart()
        {
            gameObject.SetActive(false);
        }

        public override void Close()
        {
            if (OnCloseEvent != null)
            {
                OnCloseEvent();
            }

            // Close listeners are one-shot: they are cleared after firing, so they must be added
            // again for each opening.
            OnCloseEvent = null;

            gameObject.SetActive(false);
        }

        private void OnBtnMultiplayerClick()
        {
            if (OnMultiplayerEvent != null)
                OnMultiplayerEvent();
        }

        private void OnBtnMapClick()
        {
            if (OnCampaignEvent != null)
                OnCampaignEvent();
        }

        public void ShowAvalablePopUp()
        {
            // Exactly one of the two state objects stays active; the unavailable variant below
            // mirrors this order.
            _multiplayerUnAvailable.SetActive(false);
            _multiplayerAvailable.SetActive(true);
            gameObject.SetActive(true);
        }

        public void ShowUnAvalablePopUp()
        {
            _multiplayerAvailable.SetActive(false);
            _multiplayerUnAvailable.SetActive(true); 
            gameObject.SetActive(true);
        }
    }
}
