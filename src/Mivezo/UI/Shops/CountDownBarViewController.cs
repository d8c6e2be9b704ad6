/*
 * Shows a countdown bar whose timer is set by SetTimer and rendered as HH:MM:SS. A coroutine
 * started on each enable decrements the timer by the frame time. SetTitle and SetIcon fill the
 * localized title and the sprite and return the controller for chaining. Show either slides the
 * bar between HidePosition and ShowPosition with DOTween or, when _playAnim is off, just toggles
 * the object's active state.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using CytaVan.Core;

namespace Mivezo.UI.Shops
{
	public class CountDownBarViewController : MonoBehaviour
	{
		public const string ASSISTANT_TITLE_KEY = "asistant_recovery";
		public const string SLUGS_TITLE_KEY = "slug_recovery";
		public const string BLASTER_TITLE_KEY = "blaster_recovery";

		public const string ICON_HEART = "icon_injury";
		public const string ICON_REPAIR = "icon_repair-red";

		public const float MoveAnimationTime = 0.35f;

		public static readonly Vector3 HidePosition = new Vector3(0, 0.5f, -0.1f);
		public static readonly Vector3 ShowPosition = new Vector3(0, -1.2f, -0.1f);

		[SerializeField]
		private TextMesh countDownTimer;

		[SerializeField] 
		private TextMesh _title;

		[SerializeField]
		private tk2dBaseSprite _icon;

		/// <summary>
		/// When off, OnEnable leaves the position untouched and Show only activates or deactivates
		/// the object.
		/// </summary>
		[SerializeField]
		private bool _playAnim = true;
		
		private TimeSpan _StartTimer;
		private string _displayString;
		private Tweener _transformTweener;
		private bool _show;
		private TimeSpan _timer = TimeSpan.FromSeconds(0);

		private void OnEnable()
		{
			if (_playAnim)
			{
				this.transform.localPosition = HidePosition;
			}

			this._show = false;

			// Unity stops a behaviour's coroutines when its object is deactivated, so each enable
			// begins one fresh loop.
			StartCoroutine(UpdateCoroutine());
		}

		public void SetTimer(TimeSpan newTimer)
		{
			_timer = newTimer;
		}

		public CountDownBarViewController SetTitle(string key)
		{
			// A null or empty key keeps the current title; the same holds for the sprite in
			// SetIcon.
			if (!string.IsNullOrEmpty(key))
			{
				_title.text = MonoSingleton<Localization>.Instance.GetValueByKey(key);
			}

			return this;
		}

		public CountDownBarViewController SetIcon(string key)
		{
			if (!string.IsNullOrEmpty(key))
			{
				_icon.SetSprite(key);
			}

			return this;
		}

		private IEnumerator UpdateCoroutine()
		{
			while (true)
			{
				yield return new WaitForEndOfFrame();

				// Runs after each rendered frame, subtracting that frame's deltaTime from the
				// remaining time.
				_timer -= TimeSpan.FromSeconds(Time.deltaTime);

				// Example: 1 h 5 min 9.4 s shows "01:05:09"; at -3 s, Seconds is -3 and the clamp
				// turns it into "00:00:00".
				_displayString = _timer.Hours.ToString("00") + ":" + _timer.Minutes.ToString("00") + ":" +
				                 Mathf.Clamp(_timer.Seconds, 0f, 60f).ToString("00");

				// Within the same second the string is unchanged, so the text is not reassigned.
				if (countDownTimer.text != _displayString)
				{
					countDownTimer.text = _displayString;
				}
			}
		}

		public void Show(bool value)
		{
			if (this._show == value)
			{
				return;
			}

			if (_playAnim)
			{
				// Kill(false) leaves the bar where it is without completing, so an interrupted
				// hide does not deactivate the object.
				if (this._transformTweener != null && this._transformTweener.IsComplete() == false)
				{
					this._transformTweener.Kill(false);
				}

					if (value)
					{
						this._transformTweener = this.transform.DOLocalMove(ShowPosition, MoveAnimationTime)
							.OnStart(() => { gameObject.SetActive(true); _show = true; });
					}
					else
					{
						this._transformTweener = this.transform.DOLocalMove(HidePosition, MoveAnimationTime)
							.OnComplete(() => { gameObject.SetActive(false); });
					}
			}
			else
			{
				gameObject.SetActive(value);
			}

			// Set immediately so repeated calls with the same value return early while the slide
			// is still running.
			_show = value;
		}
	}
}
