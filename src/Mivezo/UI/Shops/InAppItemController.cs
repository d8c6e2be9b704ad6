using CytaVan.Core;
using CytaVan.InAppPurchases;
using Mivezo.InAppPurchases;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// A store card of one in-app product (a pack of gold or gems): its title, the store's price,
    /// the amount it gives and the best seller badge; its buy button starts the purchase.
    /// </summary>
    public class InAppItemController : MonoBehaviour
    {
        [SerializeField]
        private TextMesh _title;

        [SerializeField]
        private TextMesh _price;

        [SerializeField]
        private TextMesh _amount;

        [SerializeField]
        private GameObject _bestSellerBadge;

        [SerializeField]
        private tk2dButton _buyButton;

        private InAppPurchase _model;

        private void OnEnable()
        {
            if (_buyButton != null)
            {
                _buyButton.ButtonPressedEvent += OnBuy;
            }
        }

        private void OnDisable()
        {
            if (_buyButton != null)
            {
                _buyButton.ButtonPressedEvent -= OnBuy;
            }
        }

        public void ApplyModel(InAppPurchase model)
        {
            _model = model;

            if (_title != null)
            {
                _title.text = MonoSingleton<Localization>.Instance.GetValueByKey(model.TitleLocalizationKey);
            }

            if (_price != null)
            {
                _price.text = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.GetFormattedPrice(model.ProductID);
            }

            // A pack gives gold or gems; -1 marks the one it does not give.
            if (_amount != null)
            {
                _amount.text = (model.GoldValue >= 0 ? model.GoldValue : model.GemsValue).ToString();
            }

            if (_bestSellerBadge != null)
            {
                _bestSellerBadge.SetActive(model.IsBestSeller);
            }
        }

        private void OnBuy(tk2dButton source)
        {
            if (_model != null)
            {
                DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.PurchaseProduct(_model.ProductID);
            }
        }
    }
}
