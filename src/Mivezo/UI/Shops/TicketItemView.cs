/*
 * Shows a ticket-pack card and turns presses on its button into `OnBuyEvent`. Applying a
 * `TicketItem` fills in the localized title, the formatted price for its SKU and the ticket count.
 * It also toggles the sale and best-seller badges.
 */
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using CytaVan.Core;
using CytaVan.UI;
using DG.Tweening;
using Mivezo.InAppPurchases;
using Mivezo.Domain.Shops;

namespace Mivezo.UI.Shops {
	public class TicketItemView : UIView {
		
		public event Action OnBuyEvent;
		[SerializeField]
		TextMesh _titleText;
		[SerializeField]
		tk2dButton _buyButton;
		[SerializeField]
		TextMesh _buttonText;
		[SerializeField]
		TextMesh _moneyCountText;
		
		[SerializeField]
		GameObject _saleBadge;
		[SerializeField]
		GameObject _bestSellerBadge;
		
		protected override void OnStart()
		{
			base.OnStart();
			MonoSingleton<Localization>.Instance.ConfigTextMesh(_titleText);
		}
		void OnEnable()
		{
			// The press handler is attached only while enabled, matching the detach in
			// `OnDisable`.
			_buyButton.ButtonPressedEvent += OnBuy;
		}
		
		void OnDisable()
		{
			_buyButton.ButtonPressedEvent -= OnBuy;
		}

		void OnBuy(tk2dButton source)
		{
			// With no listener, a press does nothing.
			if(OnBuyEvent != null)
				OnBuyEvent();
		}
		
		protected override void OnApplyModel(object _model)
		{
			var model = _model as TicketItem;
			
			// A model that is not a `TicketItem` leaves the card unchanged.
			if (model != null)
			{
				_titleText.text = MonoSingleton<Localization>.Instance[model.Title];
				_buttonText.text = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.GetFormattedPrice(string.Format("{0}", model.SKU));
				_moneyCountText.text = model.Tickets;

				bool isBestSell = model.IsBestSeller;
				bool isSale = model.IsSale;

				// Both badges are hidden before the flags re-enable them, so a previous model's
				// badges don't carry over.
				_bestSellerBadge.SetActive(false);
				_saleBadge.SetActive(false);
				if (isBestSell)
				{
					_bestSellerBadge.SetActive(true);
				}
				if (isSale)
				{
					_saleBadge.SetActive(true);
				}
			}
		}
	}
}
