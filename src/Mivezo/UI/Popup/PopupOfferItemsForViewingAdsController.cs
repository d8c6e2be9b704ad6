/*
 * Handles the popup that offers items in exchange for watching a rewarded ad. Decline goes
 * straight to the backpack scene. Buy checks the connection, registers TakeOffer as the ad reward
 * callback, and shows an incentivized ad, or shows an alert when no ad is available or the check
 * fails. TakeOffer copies the selected level's offer into the mission setting and then loads the
 * backpack scene.
 */
using CytaVan.Core;
using CytaVan.Core.Ads;
using CytaVan.UI;
using CytaVan.UI.Popup;
using CytaVan.Utils;
using Mivezo.UI;
using Mivezo.UI.MapMenu;
using Mivezo.Scene;

namespace Mivezo.UI.Popup
{
	public class PopupOfferItemsForViewingAdsController : UIController<PopupOfferItemsForViewingAdsView>
	{
		private PopupConfirmView _popupConfirm;

		protected override void OnStart()
		{
			base.OnStart();

			// The shared confirm popup is fetched once here and reused for both alerts, so OnBuy
			// depends on OnStart having run first.
			_popupConfirm = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
		}

		protected override void _OnEnable()
		{
			base._OnEnable();

			View.OnDecline += OnDecline;
			View.OnBuy += OnBuy;
		}

		protected override void _OnDisable()
		{
			base._OnDisable();

			View.OnDecline -= OnDecline;
			View.OnBuy -= OnBuy;
		}

		private void OnDecline()
		{
			SceneLoader.LoadScene<BackpackSceneController>(false);
		}

		private void OnBuy()
		{
			CheckInternetService.Instance.CheckInternet(() => 
				{
					// Assigned before any ad is shown, replacing whatever callback was set before.
					AdsManager.Instance.RewardSuccessEvent = TakeOffer;

					var mission = CytaVan.Core.MonoSingleton<App.AppController>.Instance.Model.MissionSetting.Mission;

					if (AdsManager.Instance.IncentivizeAdsAvailable())
					{
						AdsManager.Instance.ShowIncentivizedAds(string.Empty, false);
					}
					else
					{
						// With no ad available, the alert's callback just returns, so the player
						// stays on this popup.
						_popupConfirm.Show
						(
							"alert_ads_not_available", 
							delegate 
							{
								return;
							}, 
							null, 
							false, 
							true
						);
					}

				},
				delegate(string errorMsg) 
				{
					// Connection failure: errorMsg is not shown, only a fixed alert key.
					_popupConfirm.Show
					(
						"alert_internet_error", 
							delegate 
							{
								return;
							}, 
						null, 
						false, 
						true
					);
				},
				false
			);
		}

		/// <summary>
		/// Finds the offer by the selected level's scene name. Without an offer nothing is set, but
		/// the backpack scene still loads.
		/// </summary>
		private void TakeOffer()
		{
			var offers = CytaVan.Core.MonoSingleton<Configuration.GameConfiguration>.Instance.OffersConfiguration;

			var missionSettings = CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.Model.MissionSetting;
			var offer = offers.GetOffer(LevelItemController.SelectedLevel.Model.Scene.Name);
			if (offer != null)
			{
				var  shop = CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.Model.ShopModel;

				// A slot is filled only when the offer names a type other than None, so other
				// slots keep what the mission setting already held. Blaster and armor are always
				// created at level 0; slugs and the assistant take the offer's levels.
				if(offer.AttackSlug != Mivezo.Configuration.SlugType.None){
					missionSettings.OfferedAttackSlug  = new Domain.Shops.SlugItem(offer.AttackSlug,offer.AttackSlugLevel,false,true);
				}
				if(offer.DefenceSlug != Mivezo.Configuration.SlugType.None){
					missionSettings.OfferedDefenceSlug  = new Domain.Shops.SlugItem(offer.DefenceSlug,offer.DefenceSlugLevel,false,true);
				}
				if(offer.SpecialSlug != Mivezo.Configuration.SlugType.None){
					missionSettings.OfferedSpecialSlug  = new Domain.Shops.SlugItem(offer.SpecialSlug,offer.SpecialSlugLevel,false,true);
				}
				if(offer.Blaster != Mivezo.Configuration.BlasterType.None){
					missionSettings.OfferedBlaster  = new Domain.Shops.BlasterItem(offer.Blaster,0,false,true,0f);
				}
				if(offer.Armor != Mivezo.Configuration.ArmorType.None){
					missionSettings.OfferedArmor  = new Domain.Shops.ArmorItem(offer.Armor,0,false,true);
				}
				if (offer.Assistant != Mivezo.Configuration.AllyType.None) {
					missionSettings.OfferedAssistant  = new Domain.Shops.AssistantItem(offer.Assistant,offer.AssistantLevel,false,true);
				}
			}
			SceneLoader.LoadScene<BackpackSceneController>(false);

		}

	}
}
