/*
 * Popup view that shows and hides itself by toggling its GameObject and raises one event for each
 * of its two buttons.
 */
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Popup
{
    public class PopupUseRecommendedView : PopupView
    {
        #region EVENTS

        public System.Action OnBtnContinueClick;
        public System.Action OnBtnCheckoutClick;

        #endregion

        #region FUNCTIONS

        /// <summary>
        /// Hides instead of destroying, so Show can reopen the same instance.
        /// </summary>
        public override void Close()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        void OnBtnContinue()
        {
            // With no listener attached, a button press does nothing.
            if (OnBtnContinueClick != null)
            {
                OnBtnContinueClick();
            }
        }

        void OnBtnCheckout()
        {
            if (OnBtnCheckoutClick != null)
            {
                OnBtnCheckoutClick();
            }
        }

        #endregion
    }
}
