/*
 * Drives the respawn button on the mission-failed panel, gating it on internet access, rewarded-ad
 * availability and how many ad respawns remain this level. Each time the panel is enabled, the
 * button starts dimmed and unclickable. A coroutine then runs every frame: it refreshes the
 * remaining-count label, animates a dot label while waiting, and every two seconds of unscaled
 * time asks AdsManager whether an incentivized ad is ready, enabling or disabling the button to
 * match. Other code reports used respawns through UseAdsRespawnCount, which the coroutine reads
 * each frame; when none remain or the device is offline, the free-respawn object is hidden and the
 * warning is shown.
 */
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.Domain.Descriptors;
using Mivezo.Domain.Game;
using Mivezo.Level;
using Mivezo.Weapons;
using UnityEngine;
using CytaVan.Core.Ads;
using CytaVan.Utils;

namespace Mivezo.UI.Game
{
    public class PanelMissionFailedView : UIView
    {
        /// <summary>
        /// Sprites forming the respawn button's background; their alpha switches between the
        /// enabled and disabled look.
        /// </summary>
        [SerializeField]
        private tk2dSlicedSprite[] _slicedSprites;
        [SerializeField]
        private tk2dSprite _btnIcon;
        [SerializeField]
        private tk2dButton _respawnBtn;
        /// <summary>
        /// Shows how many ad respawns remain; it is visible only while the button is enabled.
        /// </summary>
        [SerializeField]
        private TextMesh respawnCounter;
        /// <summary>
        /// Dot label animated while the panel waits for an ad; it is shown whenever the button is
        /// disabled.
        /// </summary>
        [SerializeField]
        private TextMesh _dotLbl;
        [SerializeField]
        private GameObject _warningMessage;
        [SerializeField]
        private GameObject _freeRespawn;

        public GameObject WarningMessage { get { return _warningMessage; } }
        public GameObject FreeRespawn { get { return _freeRespawn; } }

        private int _useAdsRespawnCount = 0;
        /// <summary>
        /// Ad respawns already used this level; set from outside and read every frame by the
        /// coroutine, so a change shows up within a frame.
        /// </summary>
        public int UseAdsRespawnCount
        {
            get
            {
                return _useAdsRespawnCount;
            }
            set
            {
                _useAdsRespawnCount = value;
            }
        }

        /// <summary>
        /// Handle of the coroutine, kept so OnDisable can stop it.
        /// </summary>
        Coroutine adsAvailable;
        void OnEnable()
        {
            // Resetting to the disabled look first means the button cannot be pressed until an ad
            // is confirmed; starting a new coroutine on each enable also resets its timers and dot
            // counter.
            DisableButton();
            adsAvailable = StartCoroutine(CheckAdsAvailable(2f));
        }

        void OnDisable()
        {
            if (adsAvailable != null)
            {
                StopCoroutine(adsAvailable);
            }
        }

        /// <summary>
        /// Dims each sprite to one-third alpha while keeping its RGB, turns off the collider so
        /// taps no longer reach the button, and swaps the icon and counter for the dot label.
        /// </summary>
        private void DisableButton()
        {
            for (int i = 0; i < _slicedSprites.Length; i++)
            {
                _slicedSprites[i].color = new Color(
                _slicedSprites[i].color.r,
                _slicedSprites[i].color.g,
                _slicedSprites[i].color.b, 0.33333334f
                );
            }

            // Expects a BoxCollider on the button object; GetComponent returns null otherwise and
            // the next line throws.
            BoxCollider box = _respawnBtn.gameObject.GetComponent<BoxCollider>();
            box.enabled = false;

            _dotLbl.gameObject.SetActive(true);

            _btnIcon.gameObject.SetActive(false);
            respawnCounter.gameObject.SetActive(false);
        }

        /// <summary>
        /// Restores full alpha and the collider; it leaves the dot label untouched, so the caller
        /// hides it first.
        /// </summary>
        private void EnableButton()
        {
            for (int i = 0; i < _slicedSprites.Length; i++)
            {
                _slicedSprites[i].color = new Color(
                _slicedSprites[i].color.r,
                _slicedSprites[i].color.g,
                _slicedSprites[i].color.b, 1
                );
            }

            BoxCollider box = _respawnBtn.gameObject.GetComponent<BoxCollider>();
            box.enabled = true;

            _btnIcon.gameObject.SetActive(true);
            respawnCounter.gameObject.SetActive(true);
        }

        IEnumerator CheckAdsAvailable(float timeInterval)
        {
            // Starting far above the interval makes the first ad check run on the first online
            // frame instead of after two seconds.
            var timeAccum = 999f;
            var timeAccumForDotlbl = 0f;
            int dotCounter = 0;
            while (true)
            {
                bool internetStatus = DonDestroyMonoSingleton<CheckInternetService>.Instance.IsInternetAvailable;
                // Remaining ad respawns, clamped to 0..limit: with a limit of 3 and 1 used it is
                // 2, and with 4 used it clamps to 0.
                int respawnAdsCount = Mathf.Clamp(DonDestroyMonoSingleton<AdsManager>.Instance.RespawnForAdsLimitPerLevel - _useAdsRespawnCount, 0, DonDestroyMonoSingleton<AdsManager>.Instance.RespawnForAdsLimitPerLevel);
                if (_useAdsRespawnCount >= DonDestroyMonoSingleton<AdsManager>.Instance.RespawnForAdsLimitPerLevel)
                {
                    respawnCounter.text = "0";
                }
                else
                {
                    respawnAdsCount = Mathf.Clamp(respawnAdsCount, 0, DonDestroyMonoSingleton<AdsManager>.Instance.RespawnForAdsLimitPerLevel);
                    respawnCounter.text = respawnAdsCount.ToString();
                }
                if (internetStatus)
                {
                    if (_dotLbl.gameObject.activeSelf)
                    {
                        // Unscaled time keeps the animation and checks ticking even when
                        // Time.timeScale is zero.
                        timeAccumForDotlbl += Time.unscaledDeltaTime;
                        if (timeAccumForDotlbl > 0.5f)
                        {
                            // Every half second the label is cleared on count 0 and one dot is
                            // appended, so it goes '.' through '.....' over five ticks; on the
                            // sixth tick the counter wraps from 5 to 0 and the label restarts at
                            // '.'.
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

                            timeAccumForDotlbl = 0f;
                        }
                    }
                    // With no respawns left, the free-respawn object is hidden, the warning is
                    // shown and the ad check below is skipped.
                    if (_useAdsRespawnCount >= DonDestroyMonoSingleton<AdsManager>.Instance.RespawnForAdsLimitPerLevel || respawnAdsCount == 0)
                    {
                        FreeRespawn.SetActive(false);
                        WarningMessage.SetActive(true);
                    }
                    else
                    {
                        timeAccum += Time.unscaledDeltaTime;
                        // Ad availability is checked once per timeInterval seconds (2, as passed
                        // from OnEnable), not every frame.
                        if (timeAccum > timeInterval)
                        {
                            timeAccum = 0f;
                            if (respawnAdsCount <= DonDestroyMonoSingleton<AdsManager>.Instance.RespawnForAdsLimitPerLevel)
                            {
                                if (!DonDestroyMonoSingleton<AdsManager>.Instance.IncentivizeAdsAvailable())
                                {
                                    DisableButton();
                                }
                                else
                                {
                                    // The dots are hidden here because EnableButton does not touch
                                    // the dot label.
                                    _dotLbl.gameObject.SetActive(false);
                                    EnableButton();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Offline, the panel gets the same hidden free-respawn object and shown
                    // warning as when respawns run out, and no ad check is made.
                    FreeRespawn.SetActive(false);
                    WarningMessage.SetActive(true);
                }
                // Waits one frame; the loop runs until OnDisable stops the coroutine.
                yield return null;
            }
        }
    }
}
