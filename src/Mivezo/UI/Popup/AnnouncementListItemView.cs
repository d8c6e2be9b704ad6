/*
 * Fills one entry of an announcement item list for a single armor, blaster, slug, ally or
 * consumable. Each Show method stores the type in _itemValue, reads the item's configuration and
 * shop state, and sets the title, preview sprite and price on the payment state. It then calls
 * UpdateViewType, which hides every panel and shows only the ones for the chosen mode. For armors,
 * blasters, slugs and allies, a bought item turns most requested modes into Acquired. Buy and
 * details clicks are forwarded to the OnBtnBuyItem and OnBtnDetails actions.
 */
namespace Mivezo.UI.Popup
{
	using CytaVan.Core;
	using CytaVan.UI;
	using Mivezo.App;
	using Mivezo.Configuration;
	using Mivezo.InAppPurchases;
	using Mivezo.UI.Shops;
	using Mivezo.UI.Shops.PaymentStates;
	using Mivezo.UI.Utils;
	using System;
	using UnityEngine;

	/// <summary>
	/// The object entry in the announces list view
	/// </summary>
	public class AnnouncementListItemView : UIView
	{
		/// <summary>
		/// Object title
		/// </summary>
		[SerializeField]
		public TextMesh _title;

		/// <summary>
		/// Object price
		/// </summary>
		[SerializeField]
		public TextMesh _price;

		/// <summary>
		/// Object preview
		/// </summary>
		[SerializeField]
		public tk2dSprite _itemPreview;

		/// <summary>
		/// The price panel
		/// </summary>
		[SerializeField]
		public GameObject _priceView;

		/// <summary>
		/// The details panel
		/// </summary>
		[SerializeField]
		public GameObject _detailsView;

		/// <summary>
		/// The buy item panel
		/// </summary>
		[SerializeField]
		public GameObject _buyView;

		/// <summary>
		/// The acquired view.
		/// </summary>
		[SerializeField]
		public GameObject _acquiredView;

		/// <summary>
		/// The acquired test view
		/// </summary>
		[SerializeField]
		public GameObject _acquiredTestView;

		/// <summary>
		/// The state for payment
		/// </summary>
		[SerializeField]
		public AbstractPaymentState _priceState;

		/// <summary>
		/// Current view type
		/// </summary>
		public AnnounceItemViewType CurrentViewType = AnnounceItemViewType.Buy;

		/// <summary>
		/// The item value
		/// </summary>
		protected object _itemValue = null;

		/// <summary>
		/// The on button buy item
		/// </summary>
		public Action OnBtnBuyItem;

		/// <summary>
		/// The on button details
		/// </summary>
		public Action OnBtnDetails;

		/// <summary>
		/// Shows the armor preview
		/// </summary>
		/// <param name="type">The armor type</param>
		/// <param name="viewType">Type of the view mode</param>
		public virtual void ShowArmor(ArmorType type, AnnounceItemViewType viewType)
		{
			this._itemValue = type;
			ArmorConfig config = GameConfiguration.Instance.ArmorConfigManager.GetArmorConfiguration(type);
			Mivezo.Domain.Shops.ArmorItem armor = AppController.Instance.Model.ShopModel.GetArmor(type);

			// Price and the three AcquiredNeed modes are kept as requested; any other mode, such
			// as Buy, becomes Acquired once the armor is bought.
			if (viewType != AnnounceItemViewType.Price
				&& viewType != AnnounceItemViewType.AcquiredNeedEquip
				&& viewType != AnnounceItemViewType.AcquiredNeedUpgrade
				&& viewType != AnnounceItemViewType.AcquiredNeedRecover
				&& armor.IsBought)
			{
				viewType = AnnounceItemViewType.Acquired;
			}

			this._title.text = CytaVan.Core.Localization.GetValue(config.title);
			this._itemPreview.SetSprite(config.uiIcon);
			// The armor price is shown in coins, taken from the gold price lookup with 0 as its
			// second argument.
			float priceGold = GameConfiguration.Instance.ArmorConfigManager.GetArmorPriceGold(armor.Type, 0);
			this._priceState.SetPrice(PaymentButtonCurrency.Coins, priceGold.ToString());

			this.UpdateViewType(viewType);
		}

		/// <summary>
		/// Shows the blaster preview
		/// </summary>
		/// <param name="type">The blaster type</param>
		/// <param name="viewType">Type of the view mode</param>
		public virtual void ShowBlaster(BlasterType type, AnnounceItemViewType viewType)
		{
			this._itemValue = type;
			BlasterConfig config = GameConfiguration.Instance.BlasterConfigManager.GetBlusterConfiguration(type);
			Mivezo.Domain.Shops.BlasterItem weapon = AppController.Instance.Model.ShopModel.GetBlaster(type);

			if (viewType != AnnounceItemViewType.Price
				&& viewType != AnnounceItemViewType.AcquiredNeedEquip
				&& viewType != AnnounceItemViewType.AcquiredNeedUpgrade
				&& viewType != AnnounceItemViewType.AcquiredNeedRecover
				&& weapon.IsBought)
			{
				viewType = AnnounceItemViewType.Acquired;
			}

			this._title.text = CytaVan.Core.Localization.GetValue(config.title);
			this._itemPreview.SetSprite(config.uiIcon);

			// A non-empty in-app product code shows the money price formatted by the purchase
			// context. Otherwise gems are shown when the gem price is above 0, and coins when it
			// is not; for example, gems 0 and gold 500 show 500 coins.
			var priceProductCode = GameConfiguration.Instance.BlasterConfigManager.GetBlasterInApp(weapon.Type, 0);
			if (priceProductCode != string.Empty)
			{
				string formattedPrice = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.GetFormattedPrice(priceProductCode);
				this._priceState.SetPrice(PaymentButtonCurrency.Money, formattedPrice);
			}
			else
			{
				float priceGold = GameConfiguration.Instance.BlasterConfigManager.GetBlasterPriceGold(weapon.Type, 0);
				float priceGems = GameConfiguration.Instance.BlasterConfigManager.GetBlasterPriceGems(weapon.Type, 0);
				if (priceGems > 0)
				{
					this._priceState.SetPrice(PaymentButtonCurrency.Gems, priceGems.ToString());
				}
				else
				{
					this._priceState.SetPrice(PaymentButtonCurrency.Coins, priceGold.ToString());
				}
			}

			this.UpdateViewType(viewType);
		}

		/// <summary>
		/// Shows the slug preview
		/// </summary>
		/// <param name="type">The slug type</param>
		/// <param name="viewType">Type of the view mode</param>
		public virtual void ShowSlug(SlugType type, AnnounceItemViewType viewType)
		{
			this._itemValue = type;
			SlugConfig config = GameConfiguration.Instance.SlugConfigManager.GetSlugConfiguration(type);
			// A missing slug configuration is only logged as a warning carrying the type.
			if (config == null)
			{
				UnityEngine.Debug.LogWarning(type);
			}
			Mivezo.Domain.Shops.SlugItem slug = AppController.Instance.Model.ShopModel.GetSlug(type);

			// Unlike the other item kinds, slugs also keep the AcquiredForTest mode when bought.
			if (viewType != AnnounceItemViewType.Price
				&& viewType != AnnounceItemViewType.AcquiredNeedEquip
				&& viewType != AnnounceItemViewType.AcquiredNeedUpgrade
				&& viewType != AnnounceItemViewType.AcquiredNeedRecover
				&& viewType != AnnounceItemViewType.AcquiredForTest
				&& slug.IsBought)
			{
				viewType = AnnounceItemViewType.Acquired;
			}

			this._title.text = CytaVan.Core.Localization.GetValue(config.title);
			// The preview sprite name is the icon sprite name with "icon" replaced by "item".
			string slugName = SpriteNamesHelper.GetSlugSpriteName(type).Replace("icon", "item");
			this._itemPreview.SetSprite(slugName);
			float priceGold = GameConfiguration.Instance.SlugConfigManager.GetSlugPriceGold(slug.Type, 0);
			this._priceState.SetPrice(PaymentButtonCurrency.Coins, priceGold.ToString());

			this.UpdateViewType(viewType);
		}

		/// <summary>
		/// Shows the ally preview
		/// </summary>
		/// <param name="type">The ally type</param>
		/// <param name="viewType">Type of the view mode</param>
		public virtual void ShowAlly(AllyType type, AnnounceItemViewType viewType)
		{
			this._itemValue = type;
			HumanoidConfig config = GameConfiguration.Instance.UnitConfigurationManager.GetAlliesConfig(type);
			// The ally is looked up in the full Assistants list. Its price comes from the shop
			// configuration's GamePrice with 0 as second argument and is shown in coins.
			Mivezo.Domain.Shops.AssistantItem assistantShop = AppController.Instance.Model.ShopModel.Assistants.Find(assistant => assistant.Type == type);

			if (viewType != AnnounceItemViewType.Price
				&& viewType != AnnounceItemViewType.AcquiredNeedEquip
				&& viewType != AnnounceItemViewType.AcquiredNeedUpgrade
				&& viewType != AnnounceItemViewType.AcquiredNeedRecover
				&& assistantShop.IsBought)
			{
				viewType = AnnounceItemViewType.Acquired;
			}

			this._title.text = CytaVan.Core.Localization.GetValue(config.title);
			string assistantName = SpriteNamesHelper.GetAssistantSpriteName(type).Replace("icon", "item");
			this._itemPreview.SetSprite(assistantName);

			ShopItemConfiguration shopConfig = AppConfiguration.Instance.ShopConfig.GetAssistantConfig(assistantShop.Type, 0);
			this._priceState.SetPrice(PaymentButtonCurrency.Coins, shopConfig.GamePrice.Value.ToString());

			this.UpdateViewType(viewType);
		}

		/// <summary>
		/// Shows the consumable preview
		/// </summary>
		/// <param name="type">The consumable type</param>
		/// <param name="viewType">Type of the view mode</param>
		public virtual void ShowConsumable(ConsumableType type, AnnounceItemViewType viewType, bool islarge = false)
		{
			this._itemValue = type;
			// Consumables have no bought override, so the requested mode is used as given.
			if (viewType != AnnounceItemViewType.Price
				&& viewType != AnnounceItemViewType.AcquiredNeedEquip
				&& viewType != AnnounceItemViewType.AcquiredNeedUpgrade
				&& viewType != AnnounceItemViewType.AcquiredNeedRecover)
			{
				Mivezo.Domain.Shops.ConsumableItem item = AppController.Instance.Model.ShopModel.GetConsumable(type);
			}

			ConsumableProperties consumableConfig = GameConfiguration.Instance.ConsumableConfigurationManager.GetConsumableProperties(type);
			// When no consumable properties exist, the title, sprite and price keep their previous
			// values, but the view mode is still applied.
			if (consumableConfig != null)
			{
				this._title.text = CytaVan.Core.Localization.GetValue(consumableConfig.baseData.title);

				var sprite = SpriteNamesHelper.GetConsumableSpriteName(type);

				this._itemPreview.SetSprite(sprite);
				// islarge picks the large pack price; otherwise the small pack price is used.
				float price = islarge ? consumableConfig.priceData.largePackPrice : consumableConfig.priceData.smallPackPrice;
				this._priceState.SetPrice(PaymentButtonCurrency.Coins, price.ToString());
			}

			this.UpdateViewType(viewType);
		}

		/// <summary>
		/// Apply the model for view
		/// </summary>
		/// <param name="model">The model</param>
		protected override void OnApplyModel(object model)
		{
			base.OnApplyModel(model);
		}

		/// <summary>
		/// Update view mode
		/// </summary>
		/// <param name="viewType">View type</param>
		public void UpdateViewType(AnnounceItemViewType viewType)
		{
			// Everything is hidden first so that only the chosen mode's panels end up active; the
			// details and test panels are optional and are checked for null.
			this._priceView.SetActive(false);
			if (this._detailsView != null)
				this._detailsView.SetActive(false);
			this._acquiredView.SetActive(false);
			if (this._acquiredTestView != null)
				this._acquiredTestView.SetActive(false);
			this._buyView.SetActive(false);
			this._priceState.Hide();

			switch (viewType)
			{
				case AnnounceItemViewType.Price:
					this._priceView.SetActive(true);
					// The price state is moved under the active panel so that it appears inside
					// it.
					this._priceState.transform.parent = this._priceView.transform;
					this._priceState.Show();
					break;

				case AnnounceItemViewType.Details:
					if (this._detailsView != null)
						this._detailsView.SetActive(true);
					break;

				case AnnounceItemViewType.Buy:
					this._buyView.SetActive(true);
					this._priceState.transform.parent = this._buyView.transform;
					this._priceState.Show();
					break;

				case AnnounceItemViewType.Acquired:
					this._acquiredView.SetActive(true);
					break;

				case AnnounceItemViewType.AcquiredForTest:
					if (this._acquiredTestView != null)
						this._acquiredTestView.SetActive(true);
					break;

				case AnnounceItemViewType.AcquiredNeedUpgrade:
					// AcquiredNeedUpgrade shows the price state without moving it, so it stays
					// under whichever panel held it last; Recover and Equip leave every panel
					// hidden.
					this._acquiredView.SetActive(false);
					this._priceState.Show();
					break;

				case AnnounceItemViewType.AcquiredNeedRecover:
					this._acquiredView.SetActive(false);
					break;

				case AnnounceItemViewType.AcquiredNeedEquip:
					this._acquiredView.SetActive(false);
					break;

				default:
					break;
			}

			// Set after the switch, so CurrentViewType holds the mode after any bought override in
			// the Show methods.
			this.CurrentViewType = viewType;
		}

		/// <summary>
		/// Handles details button click
		/// </summary>
		private void OnBtnDetailsClick()
		{
			// Without an assigned handler the click does nothing.
			if (this.OnBtnDetails != null)
			{
				this.OnBtnDetails.Invoke();
			}
		}

		/// <summary>
		/// Handles buy button click
		/// </summary>
		public virtual void OnBtnBuyClick()
		{
			// Without an assigned handler the buy click does nothing.
			if (this.OnBtnBuyItem != null)
			{
				this.OnBtnBuyItem.Invoke();
			}
		}
	}
}
