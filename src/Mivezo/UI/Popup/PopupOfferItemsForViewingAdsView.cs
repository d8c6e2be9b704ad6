/*
 * Popup view listing the items offered for watching an ad. Show activates it and fills its item
 * slots from the offer for the selected level. Its buttons raise OnDecline and OnBuy for the
 * controller.
 */
using System.Collections.Generic;
using CytaVan.UI;
using Mivezo.Scene.Missions;
using Mivezo.Configuration;
using System;
using CytaVan.Core.Lang;

namespace Mivezo.UI.Popup
{
	public class PopupOfferItemsForViewingAdsView : PopupView
	{
		[UnityEngine.SerializeField]
		private List<OfferedItemView> _items;

		public List<OfferedItemView> Items
		{
			get { return _items; }
		}

		public event Action OnDecline;

		public event Action OnBuy;

		protected override void OnStart()
		{
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// Hands the offered items to the slots in order, one per slot. Extra slots keep their
		/// earlier content, and items beyond the slot count are ignored. This expects the selected
		/// level to have an offer.
		/// </summary>
		public void ApplyModel()
		{
			var offers = CytaVan.Core.MonoSingleton<GameConfiguration>.Instance.OffersConfiguration;
			var offer = offers.GetOffer(UI.MapMenu.LevelItemController.SelectedLevel.Model.Scene.Name);
			var items = offer.GetListOfferedItems();

			foreach (var item in Items)
			{
				if (items.Count > 0)
				{
					item.ApplyModel(items[0]);
					items.RemoveAt(0);
				}
			}

		}

		/// <summary>
		/// The popup is activated before being filled.
		/// </summary>
		public void Show()
		{
			base.gameObject.SetActive(true);
			ApplyModel();
		}

		private void OnBtnDeclineClick()
		{
			if (OnDecline != null)
				OnDecline();
		}

		private void OnBtnBuyClick()
		{
			if (OnBuy != null)
				OnBuy();
		}

		public override void Close()
		{
		}
	}
}
