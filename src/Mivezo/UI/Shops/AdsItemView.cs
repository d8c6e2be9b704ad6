/*
 * Renders a rewarded-ad button in three states (available, waiting and limit reached) by toggling
 * child objects, and raises an event on each switch. While the view is enabled, a coroutine runs
 * every frame. When the device is online, it animates a dot label, forces the disabled state for
 * non-gems buttons once the ad manager's show count reaches its limit, and on a fixed interval
 * enables or disables the button by ad availability. The controller also calls DisableButton
 * directly when the button is pressed.
 */
using CytaVan.Core;
using CytaVan.Core.Ads;
using CytaVan.UI;
using System;
using System.Collections;
using UnityEngine;


namespace Mivezo.UI.Shops
{
    public class AdsItemView : UIView
    {
		#region EVENTS

		public Action onEnableButtonEvent;
		public Action onDisableButtonEvent;

		#endregion

		#region MEMBERS

        [SerializeField]
        private GameObject _btnOn;

        [SerializeField]
        private GameObject _btnOff;

        [SerializeField]
        private GameObject _btnWatch;

        [SerializeField]
        private GameObject _noMoreAds;

        [SerializeField]
        private TextMesh _dotLbl;

        [SerializeField]
        private bool _isGemsButton;

        Coroutine adsAvailable;

        #endregion

        #region FUNCTIONS

        public bool IsGemsButton
        {
            get
            {
                return _isGemsButton;
            }

        }

        private void OnEnable()
        {
            // The 5 becomes timeInterval, the number of unscaled seconds between availability
            // checks.
            StartCoroutine("CheckAdsAvailable", 5f);
        }

        private void OnDisable()
        {
            // Ends the polling loop; the next enable starts a fresh one with an immediate
            // availability check.
            StopAllCoroutines();
        }

        /// <summary>
        /// Hides the active button, then shows either the waiting state with its label reset to
        /// five dots or, once the show counter has reached the limit, the no-more-ads notice. Each
        /// activeSelf check skips SetActive when the object is already in the wanted state.
        /// </summary>
        public void DisableButton()
        {
            if (_btnOn.activeSelf)
                _btnOn.SetActive(false);

            if (DonDestroyMonoSingleton<AdsManager>.Instance.CurrentAdsShowCounter < DonDestroyMonoSingleton<AdsManager>.Instance.RewardAdsLimitPerTimeInterval)
            {
                if (_noMoreAds.activeSelf)
                    _noMoreAds.SetActive(false);

                if (!_btnOff.activeSelf)
                    _btnOff.SetActive(true);

                if (!_btnWatch.activeSelf)
                    _btnWatch.SetActive(true);

                _dotLbl.text = ".....";
            }
            else
            {
                if (_btnWatch.activeSelf)
                    _btnWatch.SetActive(false);

                if (_btnOff.activeSelf)
                    _btnOff.SetActive(false);

                if (!_noMoreAds.activeSelf)
                    _noMoreAds.SetActive(true);
            }

			if (onDisableButtonEvent != null)
			{
				onDisableButtonEvent();
			}
        }

		/// <summary>
		/// Shows the watch and active buttons and hides the waiting and limit objects.
		/// </summary>
		void EnableButton()
		{
			if (_btnOff.activeSelf)
				_btnOff.SetActive(false);

			if (_noMoreAds.activeSelf)
				_noMoreAds.SetActive(false);

			if (!_btnWatch.activeSelf)
				_btnWatch.SetActive(true);

			if (!_btnOn.activeSelf)
				_btnOn.SetActive(true);

			if (onEnableButtonEvent != null)
			{
				onEnableButtonEvent();
			}
		}

        IEnumerator CheckAdsAvailable(float timeInterval)
        {
            // Starts above any normal interval so the first online frame checks availability at
            // once: with an interval of 5, 999 > 5 on the first pass.
            float timeAccum = 999f;
            float timeAccumForDotlbl = 0f;

            int dotCounter = 0;

            while (true)
            {
                // While offline, none of the checks below run and the button keeps its last state.
                bool internetStatus = CytaVanSdkBinding.Instance.AMIsOnline();

                if (internetStatus)
                {
                    if (_dotLbl != null && _dotLbl.gameObject.activeSelf)
                    {
                        timeAccumForDotlbl += Time.unscaledDeltaTime;

                        // Every half second the label grows by one dot. When the counter reaches 5
                        // it wraps to 0 and the label is cleared, so the label cycles through one
                        // to five dots.
                        if (timeAccumForDotlbl > 0.5f)
                        {
                            if (dotCounter == 5)
                            {
                                dotCounter = 0;
                            }

                            if (dotCounter == 5 || dotCounter == 0)
                            {
                                _dotLbl.text = string.Empty;
                            }

                            dotCounter++;
                            _dotLbl.text += ".";
                            timeAccumForDotlbl = 0;
                        }
                    }

                    // For non-gems buttons the limit is checked on every online frame rather than
                    // only at the interval.
                    if (!IsGemsButton && DonDestroyMonoSingleton<AdsManager>.Instance.CurrentAdsShowCounter >= DonDestroyMonoSingleton<AdsManager>.Instance.RewardAdsLimitPerTimeInterval)
                    {
                        DisableButton();
                    }

                    // Unscaled time keeps the interval running even when Time.timeScale is zero.
                    timeAccum += Time.unscaledDeltaTime;

                    if (timeAccum > timeInterval)
                    {
                        timeAccum = 0;

                        if (DonDestroyMonoSingleton<AdsManager>.Instance.RewardIncentivizeAdsAvailable)
						{
							EnableButton();
						}
                        else
                        {
							DisableButton();
						}
                    }
                }

                // Waits one frame per pass; the loop only ends when OnDisable stops it.
                yield return null;
            }
        }
        #endregion
    }
}
