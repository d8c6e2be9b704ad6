/*
 * Shows a free-bonus button as enabled or disabled according to rewarded-ad state, polled by a
 * coroutine that runs while the component is enabled. While the device is online, the coroutine
 * animates a dots label and forces the disabled state once the reward-ad limit is reached. Every
 * timeInterval seconds it also switches the button on or off depending on whether an incentivized
 * ad is available. Each state swaps the on/off objects, toggles the sliced sprites and raises its
 * matching callback.
 */
using CytaVan.Core;
using CytaVan.Core.Ads;
using System.Collections;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    public class FreeBonusButton : MonoBehaviour
    {
        public System.Action onEnableButtonEvent;
        public System.Action onDisableButtonEvent;

        [SerializeField]
        private GameObject _btnOn;

        [SerializeField]
        private GameObject _btnOff;

        [SerializeField]
        private tk2dSlicedSprite[] _slicedSprites;

        [SerializeField]
        private TextMesh _dotLbl;

        /// <summary>
        /// Handle kept so OnDisable can stop the polling that OnEnable started.
        /// </summary>
        private Coroutine adsAvailable;

        private void OnEnable()
        {
            // Checks ad availability every 5 seconds.
            adsAvailable = StartCoroutine(CheckAdsAvailable(5f));
        }

        private void OnDisable()
        {
            if (adsAvailable != null)
            {
                StopCoroutine(adsAvailable);
            }
        }

        public void DisableButton()
        {
            if (_btnOn != null)
            {
                _btnOn.SetActive(false);
            }

            if (_btnOff != null)
            {
                _btnOff.SetActive(true);
            }

            for (int i = 0; i < _slicedSprites.Length; i++)
            {
                if (_slicedSprites[i] != null)
                {
                    _slicedSprites[i].gameObject.SetActive(false);
                }
            }

            // The dots label stays visible only while the show counter is below the reward-ad
            // limit.
            if (AdsManager.Instance.CurrentAdsShowCounter < AdsManager.Instance.RewardAdsLimitPerTimeInterval)
            {
                _dotLbl.gameObject.SetActive(true);
            }
            else
            {
                _dotLbl.gameObject.SetActive(false);
            }

            if (onDisableButtonEvent != null)
            {
                onDisableButtonEvent();
            }
        }

        private void EnableButton()
        {
            if (_btnOff != null)
            {
                _btnOff.SetActive(false);
            }

            if (_btnOn != null)
            {
                _btnOn.SetActive(true);
            }

            for (int i = 0; i < _slicedSprites.Length; i++)
            {
                if (_slicedSprites[i] != null)
                {
                    _slicedSprites[i].gameObject.SetActive(true);
                }
            }

            if (onEnableButtonEvent != null)
            {
                onEnableButtonEvent();
            }
        }

        private IEnumerator CheckAdsAvailable(float timeInterval)
        {
            // Starting above any interval makes the first online frame run the availability check
            // at once.
            float timeAccum = 999;
            float timeAccumForDotlbl = 0;

            int dotCounter = 0;        

            while (true)
            {
                bool internetStatus = CytaVanSdkBinding.Instance.AMIsOnline();

                if (internetStatus)
                {
                    if (_dotLbl != null && _dotLbl.gameObject.activeSelf)
                    {
                        // Unscaled time keeps both timers running while Time.timeScale is 0.
                        timeAccumForDotlbl += Time.unscaledDeltaTime;

                        if (timeAccumForDotlbl > 0.5f)
                        {
                            // Every 0.5 s a dot is appended, so the text grows from one to five
                            // dots and then restarts. Counter 0 clears the text and gives ".";
                            // after "....." the counter reaches 5, resets to 0 and clears again.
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

                    // Checked every frame, not only on the interval, so reaching the limit
                    // disables the button immediately.
                    if (AdsManager.Instance.CurrentAdsShowCounter >= AdsManager.Instance.RewardAdsLimitPerTimeInterval)
                    {
                        DisableButton();
                    }

                    timeAccum += Time.unscaledDeltaTime;

                    if (timeAccum > timeInterval)
                    {
                        timeAccum = 0;

                        if (AdsManager.Instance.IncentivizeAdsAvailable())
                        {
                            EnableButton();
                        }
                        else
                        {
                            DisableButton();
                        }
                    }
                }

                // Offline frames change nothing: the button keeps its last state and both timers
                // pause.
                yield return null;
            }
        }
    }
}
