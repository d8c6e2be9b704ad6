/*
 * Connects the recommended-equipment popup to the equip store. While this object is active it
 * listens to the view's two button events. Each press is forwarded by method name to the store
 * view found at creation, and then the popup closes.
 */
using CytaVan.UI;
using Mivezo.UI.Shops;
using UnityEngine;

namespace Mivezo.UI.Popup
{
    public class PopupUseRecommendedController : UIController<PopupUseRecommendedView>
    {
        #region MEMBERS

        private EquipStoreView _equipView;

        #endregion

        #region FUNCTIONS

        protected override void OnCreate()
        {
            base.OnCreate();

            // Looked up once here and reused by both handlers.
            _equipView = FindObjectOfType<EquipStoreView>();

            // Starts hidden, so the view's handlers attach only once the popup is activated.
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            View.OnBtnContinueClick += OnBtnContinueHandler;
            View.OnBtnCheckoutClick += OnBtnCheckoutHandler;
        }

        private void OnDisable()
        {
            View.OnBtnContinueClick -= OnBtnContinueHandler;
            View.OnBtnCheckoutClick -= OnBtnCheckoutHandler;
        }

        private void OnBtnContinueHandler()
        {
            // SendMessage calls a method with this exact name on the components of the store
            // view's GameObject, so renaming that method breaks the call silently.
            _equipView.SendMessage("OnBtnStartClick");
            View.Close();
        }

        private void OnBtnCheckoutHandler()
        {
            _equipView.SendMessage("OnBtnRecommendationsClick");
            View.Close();
        }

        #endregion
    }
}
