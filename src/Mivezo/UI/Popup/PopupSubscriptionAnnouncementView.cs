namespace Mivezo.UI.Popup
{
    using CytaVan.Core;

    using Mivezo.Configuration;
    using Mivezo.Domain.App.Settings;
    using Mivezo.InAppPurchases;

    using System;
    using UnityEngine;

    public class PopupSubscriptionAnnouncementView : PopupAnnouncementView
    {
        [SerializeField]
        private TextMesh _priceLbl;

        public override void Open(AnnouncementContents content, Action<AnnounceStatus> onClose, bool isBadge = false)
        {
            base.Open(content, onClose, isBadge);

            var price = string.Empty;
#if UNITY_MAC
            price = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.GetFormattedPrice(content.InAppPurchaseIdIos);
#elif UNITY_TVOS
            price = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.GetFormattedPrice(content.InAppPurchaseIdApple);
#else
            price = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.GetFormattedPrice(content.InAppPurchaseIdAndroid);
#endif

            if (price != null)
            {
                _priceLbl.text = price;
            }
        }

        protected virtual void OnBtnBuyClick()
        {
#if UNITY_ANDROID
            DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.PurchaseProduct(_content.InAppPurchaseIdAndroid, OnSuccessBuy);
#elif UNITY_IPHONE
            DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.PurchaseProduct(_content.InAppPurchaseIdIos, OnSuccessBuy);
#else
            DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.PurchaseProduct(_content.InAppPurchaseIdApple, OnSuccessBuy);
#endif
        }

        private void OnSuccessBuy()
        {
            _onClose(AnnounceStatus.Done);
            OnClose();
        }
    }
}
