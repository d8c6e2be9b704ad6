/*
 * Drives a bar offering two ways to restore an ally. A rewarded ad heals the ally chosen by
 * SetAlly through the restore-health configuration and then saves it. A money button hands the
 * mission's assistant to the shop model. The bar slides between HidePosition and ShowPosition with
 * a DOTween move; the object is activated when a show tween starts and deactivated when a hide
 * tween completes.
 */
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.HealthRestoration;
using CytaVan.Core;
using CytaVan.Core.Ads;
using CytaVan.Utils;
using DG.Tweening;
using Mivezo.App;
using Mivezo.Domain.Shops;
using UnityEngine;

namespace Mivezo.UI.Shops
{
	public class AssistantAccelerateRecoveryBarViewController : MonoBehaviour
	{
		public const float MoveAnimationTime = 0.35f;
		public static readonly Vector3 HidePosition = new Vector3(0, -1, 0);
		public static readonly Vector3 ShowPosition = new Vector3(0, 0.565f, 0);

        [SerializeField]
		private TextMesh priceText;

		/// <summary>
		/// Read only when the ad reward arrives, so SetAlly must run before the ad finishes for the
		/// heal to reach the right ally.
		/// </summary>
		private AllyType _currentlySelectedAlly;
		private float _currentPrice;
		private Tweener _transformTweener;
		private bool _show;

		private RestoreHealthConfiguration healthRestoreManager
		{
			get { return MonoSingleton<GameConfiguration>.Instance.RestoreHealthConfigurationManager; }
		}

		public void SetAlly(AllyType allyType)
		{
			this._currentlySelectedAlly = allyType;
		}

		private void OnEnable()
		{
			// Every enable starts hidden and not shown, so the first Show(true) plays the
			// slide-in.
			this.transform.localPosition = HidePosition;
			this._show = false;
		}

		public void SetPrice(float price)
		{
			// Mathf.Round sends halves to the even integer: 12.6 becomes 13, while 2.5 becomes 2.
			this._currentPrice = Mathf.Round(price);
			// The text is only reassigned when the rounded string differs from what is displayed.
			if (this.priceText.text != this._currentPrice.ToString())
			{
				this.priceText.text = this._currentPrice.ToString();
			}
		}

		private void OnAdButtonClick()
		{
			DonDestroyMonoSingleton<CheckInternetService>.Instance.CheckInternet(() =>
			{
				// Both reward handlers are overwritten on each click, replacing any set earlier;
				// when no ad is available nothing is shown and no heal happens.
				DonDestroyMonoSingleton<AdsManager>.Instance.RewardSuccessEvent = this.HealAssistant;
				DonDestroyMonoSingleton<AdsManager>.Instance.RewardFailEvent = null;
				if (DonDestroyMonoSingleton<AdsManager>.Instance.IncentivizeAdsAvailable())
				{
					DonDestroyMonoSingleton<AdsManager>.Instance.ShowIncentivizedAds ("");
				}
			});
		}

		private void OnMoneyButtonClick()
		{
			MissionSetting missionSetting = MonoSingleton<AppController>.Instance.Model.MissionSetting;
			ShopModel shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
			// Without an assistant in the mission setting the click does nothing.
			if (missionSetting.Assistant != null)
			{
				shopModel.OnRecoverAssistant(missionSetting.Assistant);
			}
		}

		private void HealAssistant()
		{
			this.healthRestoreManager.GetHealthConfiguration(this._currentlySelectedAlly).Heal();
			this.healthRestoreManager.Save();
		}

		public void Show(bool value)
		{
			if (this._show == value)
			{
				return;
			}

			if (this._transformTweener != null && this._transformTweener.IsComplete() == false)
			{
				// Kill(false) stops the tween where it is without completing it, so a hide cut
				// short never runs its deactivating OnComplete.
				this._transformTweener.Kill(false);
			}

			if (value)
			{
				this._transformTweener = this.transform.DOLocalMove(ShowPosition, MoveAnimationTime)
					.OnStart(() => { gameObject.SetActive(true); this._show = true; });
			}
			else
			{
				this._transformTweener = this.transform.DOLocalMove(HidePosition, MoveAnimationTime)
					.OnComplete(() => { gameObject.SetActive(false); });
			}


			// The state flips at once rather than when the tween ends, so another call with the
			// same value during the slide returns early.
			_show = value;
		}

        private void Update()
        {

        }
    }
}
