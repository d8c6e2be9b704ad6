/*
 * Renders one subscription card from its purchase and the matching subscription record. Each
 * `RefreshState` call first hides the badges, the acquired mark, the buy button and the timer. It
 * then re-enables parts by sale and best-seller flags and by subscription state. When the
 * multiplier is 2, it switches to a countdown to expiration. The countdown is a looping one-second
 * tween that rewrites the timer text every update. The tween is restarted on enable and killed on
 * disable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using System.Collections;
using DG.Tweening.Plugins.Options;
using CytaVan.Core;
using CytaVan.UI;
using DG.Tweening;
using Mivezo.Domain.Shops;
using CytaVan.InAppPurchases;
using Mivezo.InAppPurchases;
using System.Collections.Generic;
using Mivezo.App;
namespace Mivezo.UI.Shops {
	public class SubscriptionItemView : UIView {
		[SerializeField]
		TextMesh _lblType;
		[SerializeField]
		TextMesh _lblBondType;
		[SerializeField]
		TextMesh _lblDescription;
		[SerializeField]
		TextMesh _buttonAvailableText;
		[SerializeField]
		TextMesh _buttonUnavailableText;
		[SerializeField]
		GameObject _image;
		[SerializeField]
		GameObject _button;
		[SerializeField]
		GameObject _buttonUnavailable;
		[SerializeField]
		GameObject _timer;
		[SerializeField]
		GameObject _acquired;
		[SerializeField]
		GameObject _buttonBuy;
		[SerializeField]
		TextMesh _timerText;

		[SerializeField]
		GameObject _saleBadge;
		[SerializeField]
		GameObject _bestSellerBadge;
		
		[SerializeField]
		TextMesh [] _deposit;
		[SerializeField]
		TextMesh [] _depositPeriod;

		List<TextMesh> valueLabels;

		InAppPurchase model;

		/// <summary>
		/// This is a fallback suffix until `OnStart` replaces it with the localized "days" value.
		/// </summary>
		string TEXT_DAYS = "d";
		/// <summary>
		/// `MinValue` means no countdown, which `OnEnable` checks before restarting the timer.
		/// </summary>
		DateTime _expirationTime = DateTime.MinValue;

		Tween timerUpdateT;

		protected override void OnStart()
		{
			base.OnStart();

			TEXT_DAYS = MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("days");
		}

		void OnEnable()
		{
			if (_expirationTime.CompareTo(DateTime.MinValue) > 0)
			{
				TimerUpdate(true);
			}
			RefreshState();
		}

		void OnDisable()
		{
			TimerUpdate(false);
		}

		protected override void OnApplyModel(object _model)
		{
			model = _model as InAppPurchase;

			RefreshState();
		}

		public void RefreshState()
		{
			if (model != null)
			{
				var purchase = model;
				SubscriptionItem subscription = DonDestroyMonoSingleton<SubscriptionManager>.Instance.Subscriptions[purchase.ProductID];
				
				if (subscription != null)
				{
					_lblType.text = MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey(subscription.Type);
					_lblBondType.text = MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey(subscription.BondType);
					_lblDescription.text = MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey(subscription.Description);
				}
				
				_buttonAvailableText.text = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.GetFormattedPrice(string.Format("{0}", purchase.ProductID));
				_buttonUnavailableText.text = _buttonAvailableText.text;
				
				bool isBestSell = model.IsBestSeller;
				// Any nonzero sale value counts as on sale.
				bool isSale = model.Sale != 0;
				
				// Every optional part is hidden first so that flags from a previous refresh don't
				// linger.
				if (_bestSellerBadge != null)
				{
					_bestSellerBadge.SetActive(false);
				}
				if (_saleBadge!=null)
				{
					_saleBadge.SetActive(false);
				}
				if (_acquired!=null)
				{
					_acquired.SetActive(false);
				}
				if (_buttonBuy != null)
				{
					_buttonBuy.SetActive(false);
				}
							
				if (isBestSell)
				{
					_bestSellerBadge.SetActive(true);
				}
				if (isSale)
				{
					_saleBadge.SetActive(true);
				}
				if(_timer!=null)
				{
					_timer.SetActive(false);
				}
				
				// An available subscription shows the buy button, and unavailable or past ones
				// show the unavailable button. Both clear the countdown time.
				if (subscription.State == SubscriptionItemState.AVAILABLE)
				{
					_buttonBuy.SetActive(true);
					_button.SetActive(true);
					_buttonUnavailable.SetActive(false);
					_expirationTime = DateTime.MinValue;
				}
				if (subscription.State == SubscriptionItemState.UNAVAILABLE || subscription.State == SubscriptionItemState.HISTORY)
				{
					_buttonBuy.SetActive(true);
					_button.SetActive(false);
					_buttonUnavailable.SetActive(true);
					_expirationTime = DateTime.MinValue;
				}

				if (MonoSingleton <AppController>.Instance.Model.ShopModel.AvailableMultiplier == 2)
				{
					_buttonBuy.SetActive(false);
					_expirationTime = subscription.ExpirationTime; 
					// `CompareTo` is negative while now is before expiry. For example, expiry
					// tomorrow shows the timer, and expiry yesterday shows the acquired mark
					// instead.
					int currentTime = DateTime.Now.CompareTo(_expirationTime);
					_timer.SetActive(currentTime < 0);
					_acquired.SetActive(currentTime >= 0);

					TimerUpdate(true);
				}
			}
		}

		/// <summary>
		/// Loops while the timer text is active in the hierarchy. It rewrites the text once per
		/// elapsed loop of a one-second tween. Days are appended only above one, so 2 days 3:04:05
		/// reads "03:04:05" followed by "2" and the days suffix.
		/// </summary>
		IEnumerator TimerCoroutine()
		{
			int i = 0;
			Tween myTween = DOTween.To(() => i, x => i = x, 1, 1)
				.SetLoops(-1)
				.OnUpdate(() => {
					Debug.Log("TWEEN!!!");
				});

			while(_timerText.gameObject.activeInHierarchy)
			{
				var remains = _expirationTime.Subtract( DateTime.Now );
				_timerText.text = string.Format("{0:00}:{1:00}:{2:00}", remains.Hours, remains.Minutes, remains.Seconds);
				if (remains.Days > 1)
				{
					_timerText.text += string.Format("{0:0}{1}", remains.Days, TEXT_DAYS);
				}
				yield return myTween.WaitForElapsedLoops(1);
			}
		}

		/// <summary>
		/// Any previous tween is killed first so two tweens never write the text at once. The tween
		/// goes from 0 to 1 in one second, loops forever, and recomputes the remaining time on
		/// every update. For example, 1 day 2:03:04 with suffix "d" reads "1d 02:03:04".
		/// </summary>
		void TimerUpdate(bool isShow)
		{
			if (isShow)
			{
				if (timerUpdateT != null)
				{
					timerUpdateT.Kill();
				}
				int i = 0;
				timerUpdateT = DOTween.To(() => i, x => i = x, 1, 1)
					.SetLoops(-1)
					.OnUpdate(() => {
					
						var remains = _expirationTime.Subtract( DateTime.Now );
						string text = string.Format("{3:0}{4} {0:00}:{1:00}:{2:00}", remains.Hours, remains.Minutes, remains.Seconds, remains.Days, TEXT_DAYS);
						_timerText.text = text;
					});
			} else
			{
				if (timerUpdateT != null)
				{
					timerUpdateT.Kill();
				}
			}
		}
	}
}
