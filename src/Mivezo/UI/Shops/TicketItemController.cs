/*
 * Sets up the ticket-pack card. On creation it looks up the multiplayer ticket purchase and wraps
 * it in a `TicketItem` for the view. While the card is enabled, the view's buy event starts a
 * purchase of that item's SKU.
 */
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using CytaVan.Core;
using CytaVan.UI;
using DG.Tweening;
using Mivezo.InAppPurchases;
using CytaVan.InAppPurchases;
using Mivezo.App;
using Mivezo.Domain.Shops;

namespace Mivezo.UI.Shops {
	public class TicketItemController : UIController<TicketItemView> 
		{
		TicketItem _model;

		protected override void OnCreate()
		{
			// The card sells the ticket pack.
			InAppPurchase inapp = InApps.ALL_INAPPS.Find(obj => obj.ProductID == InApps.MULTIPLAYER_TICKETS);
			// The count text is the pack size with a plus sign, so a pack of 5 reads "+5".
			ApplyModel(new TicketItem(inapp.TitleLocalizationKey, string.Format("+{0}", InApps.TICKETS_IN_PACK), inapp.ProductID));
		}

		protected override void _OnEnable()
		{
			// Subscribing on enable and unsubscribing on disable keeps a hidden card from buying
			// and keeps handlers from stacking.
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
			DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.PurchaseProduct(_model.SKU);
		}
	}
}
