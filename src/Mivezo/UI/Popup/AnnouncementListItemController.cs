/*
 * Drives one entry in an announcement list. A Show method records which shop item the entry
 * presents and which popup owns it, then passes the item to the view. While the entry is enabled,
 * the view's button events either buy the item through the app's shop model or open its details
 * through the popup and the shop task. While the view is in the buy state, each frame polls the
 * shop model and switches the view to acquired once the item is bought. A Show method must run
 * before any button press or buy-state frame, since those read the stored item.
 */
using System;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.UI.Shops;
using UnityEngine;

namespace Mivezo.UI.Popup
{
	public class AnnouncementListItemController : UIController<AnnouncementListItemView>
	{
		private ItemType _modelType;

		private PopupGuideAnnouncementView _popupContainer;

		/// <summary>
		/// Holds the item's enum value boxed; it is read back through an int cast, so one field
		/// serves all four item types.
		/// </summary>
		private object _modelValue;

		public AnnouncementListItemController()
			: base()
		{
		}

		private void OnEnable()
		{
			// Subscribed here and removed in OnDisable, so a disabled entry ignores clicks.
			View.OnBtnBuyItem += new Action(OnBtnBuy);
			View.OnBtnDetails += new Action(OnBtnDetails);
		}

		private void OnDisable()
		{
			View.OnBtnBuyItem -= new Action(OnBtnBuy);
			View.OnBtnDetails -= new Action(OnBtnDetails);
		}

		public void ShowArmor(ArmorType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup)
		{
			_modelType = ItemType.Armor;
			_modelValue = type;
			_popupContainer = popup;
			View.ShowArmor(type, viewType);
		}

		public void ShowBlaster(BlasterType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup)
		{
			_modelType = ItemType.Blaster;
			_modelValue = type;
			_popupContainer = popup;
			View.ShowBlaster(type, viewType);
		}

		public void ShowSlug(SlugType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup)
		{
			_modelType = ItemType.Slug;
			_modelValue = type;
			_popupContainer = popup;
			View.ShowSlug(type, viewType);
		}

		public void ShowAlly(AllyType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup)
		{
			_modelType = ItemType.Ally;
			_modelValue = type;
			_popupContainer = popup;
			View.ShowAlly(type, viewType);
		}

		private void Update()
		{
			// Once the view switches to Acquired, this check returns early, so the shop is polled
			// only until the purchase appears.
			if (View.CurrentViewType != AnnounceItemViewType.Buy)
			{
				return;
			}
			ShopModel shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
			switch (_modelType)
			{
				case ItemType.Armor:
					if (shopModel.GetArmor((ArmorType)(int)_modelValue).IsBought)
					{
						View.UpdateViewType(AnnounceItemViewType.Acquired);
					}
					break;
				case ItemType.Ally:
					// Allies are matched by comparing integer type values in the assistant list
					// rather than through a shop getter.
					if (shopModel.Assistants.Find((AssistantItem assistant) => (int)assistant.Type == (int)_modelValue).IsBought)
					{
						View.UpdateViewType(AnnounceItemViewType.Acquired);
					}
					break;
				case ItemType.Blaster:
					if (shopModel.GetBlaster((BlasterType)(int)_modelValue).IsBought)
					{
						View.UpdateViewType(AnnounceItemViewType.Acquired);
					}
					break;
				case ItemType.Slug:
					if (shopModel.GetSlug((SlugType)(int)_modelValue).IsBought)
					{
						View.UpdateViewType(AnnounceItemViewType.Acquired);
					}
					break;
				default:
					break;
			}
		}

		private void OnBtnBuy()
		{
			ShopModel shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
			switch (_modelType)
			{
				case ItemType.Armor:
					shopModel.OnBuyArmor(shopModel.GetArmor((ArmorType)(int)_modelValue));
					break;
				case ItemType.Ally:
					shopModel.OnBuyAssistant(shopModel.Assistants.Find((AssistantItem assistant) => (int)assistant.Type == (int)_modelValue));
					break;
				case ItemType.Blaster:
					shopModel.OnBuyBlaster(shopModel.GetBlaster((BlasterType)(int)_modelValue));
					break;
				case ItemType.Slug:
					shopModel.OnBuySlug(shopModel.GetSlug((SlugType)(int)_modelValue));
					break;
				default:
					break;
			}
		}

		private void OnBtnDetails()
		{
			_popupContainer.ItemDetailsClick();
			ShopTask.ShowItem(_modelValue);
		}
	}
}
