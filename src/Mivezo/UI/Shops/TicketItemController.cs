using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using CytaVan.Core;
using CytaVan.UI;
using DG.Tweening;
using Mivezo.InAppPurchases;
using Mivezo.App;
using Mivezo.Domain.Shops;

namespace Mivezo.UI.Shops {
	public class TicketItemController : UIController<TicketItemView> 
		{
		TicketItem _model;

		protected override void _OnEnable()
		{
			// Subscribed on enable and removed on disable, so a disabled item never starts a
			// purchase.
			View.OnBuyEvent += OnBuy;
		}

		protected override void _OnDisable()
		{
			View.OnBuyEvent -= OnBuy;
		}

		public void ApplyModel(TicketItem model)
		{
			View.ApplyModel(model);
			_model = model;
		}

		void OnBuy()
		{
			// Buying before ApplyModel has run throws, because _model is still null.
			DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.PurchaseProduct(_model.SKU);
		}
	}
}
