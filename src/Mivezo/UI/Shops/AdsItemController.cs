/*
 * Drives a rewarded-ad shop item. On a press it puts the view into its waiting state and points
 * the shared ad manager's reward callbacks at either the regular or the gems wallet handlers,
 * chosen by the view's flag. It then checks connectivity before showing an ad or an alert popup.
 */
using CytaVan.Core;
using CytaVan.Core.Ads;
using CytaVan.InAppPurchases;
using CytaVan.UI;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    public class AdsItemController : UIController<AdsItemView>
    {
        #region MEMBERS

        /// <summary>
        /// Holds the same purchase model that was handed to the view.
        /// </summary>
        private InAppPurchase _model;

        #endregion

        #region FUNCTIONS
        public void ApplyModel(InAppPurchase model)
        {
            View.ApplyModel(model);
            _model = model;
        }

        public void OnBtnFreeBonus()
        {
            View.DisableButton();
            // Fetched before the asynchronous check so both alert branches below can use it.
            PopupConfirmView _popupConfirm = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();

            if (!View.IsGemsButton)
            {
                // The callbacks are assigned rather than added, so each press replaces whatever
                // handlers another item left on the shared ad manager.
                DonDestroyMonoSingleton<AdsManager>.Instance.RewardSuccessEvent = AppController.Instance.Model.Wallet.OnGetRewardSuccessEvent;
                DonDestroyMonoSingleton<AdsManager>.Instance.RewardFailEvent = AppController.Instance.Model.Wallet.OnGetRewardFailEvent;
            }
            else
            {
                DonDestroyMonoSingleton<AdsManager>.Instance.RewardSuccessEvent = AppController.Instance.Model.Wallet.OnGetGemsRewardSuccessEvent;
                DonDestroyMonoSingleton<AdsManager>.Instance.RewardFailEvent = AppController.Instance.Model.Wallet.OnGetGemsRewardFailEvent;
            }
      

            DonDestroyMonoSingleton<CheckInternetService>.Instance.CheckInternet(
                () =>
                {
                    if (DonDestroyMonoSingleton<AdsManager>.Instance.RewardIncentivizeAdsAvailable)
                    {
                        // The wallet callbacks assigned above receive the result of this ad.
                        DonDestroyMonoSingleton<AdsManager>.Instance.ShowIncentivizedAds(string.Empty, true);
                    }
                    else
                    {
						// The alert gets an empty confirm action, so dismissing it only closes the
						// popup; the button is re-enabled later by the view's own polling.
						_popupConfirm.Show( "alert_ads_not_available", () => { } , null , false , true);
                    }
                },

                (errorMsg) =>
                {
					_popupConfirm.Show( "alert_internet_error", () => { } , null , false , true);
                },

                false
            );
        }
        #endregion
    }
}
