/*
 * Shows a progress popup while asset bundles download, folding the per-bundle progress from
 * AssetBundleManager into one bar. Show locks the map by disabling each cached LevelItemView and
 * its button collider, and keeps the screen awake. Hide undoes both and deactivates the popup.
 * Update runs only while the popup is active, and it hides the popup once no downloads are tracked
 * or the connection-lost flag is set. A static handler for lost connectivity finds the registered
 * popup through PopupManager, hides it and builds a localized alert, at most once per Show.
 */
using CytaVan.Core;
using Mivezo.UI.MapMenu;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mivezo.UI.Popup
{
    using CytaVan.UI;
    using CytaVan.Utils;
    using AssetBundles;
    using System;

    public class PopupLoadingNewContentView : PopupView
    {
        public Action stopDownload;
        public tk2dUIProgressBar progressBar;
        /// <summary>
        /// While true, Update hides the popup instead of refreshing the bar.
        /// </summary>
        public bool internetConnectionLost;

        private LevelItemView[] views;
        public bool mayShowNativeAlert;

        protected override void OnStart()
        {
            progressBar.Value = 0;

            gameObject.SetActive(false);
            // Captured once, when the popup starts; level views created later are not in this
            // array and are not locked by Show.
            views = FindObjectsOfType<LevelItemView>();
            // Subscribed here and removed in OnReleaseResource, so the handler runs only between
            // start and release.
            CheckInternetService.Instance.onInternetConnectionLost += InternetConnectionLost;
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();

            CheckInternetService.Instance.onInternetConnectionLost -= InternetConnectionLost;
        }

        public void Update()
        {
            var progressCount = AssetBundleManager.Instance.itemsProgress.Count;
            if (progressCount > 0 && !internetConnectionLost)
            {
                var progressValue = 0f;
                foreach (var keyValuePair in AssetBundleManager.Instance.itemsProgress)
                {
                    // Entries whose key names a platform (Android, iOS, WebGL) add nothing to the
                    // sum but still count in the divisor below.
                    if (keyValuePair.Key.Contains("Android") || keyValuePair.Key.Contains("iOS") || keyValuePair.Key.Contains("WebGL"))
                    {
                        continue;
                    }
                    progressValue += keyValuePair.Value / 100;
                }
                progressBar.Value = progressValue / progressCount;
            }
            else
            {
                // Deactivating stops further Update calls until Show reactivates the popup.
                Hide();
            }
        }

        public void OnBtnCloseClick()
        {
            Hide();
        }
        public void Hide()
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            progressBar.Value = 0;
            // Level views are locked and unlocked only when the active scene is named MapScene.
            if (SceneManager.GetActiveScene().name == "MapScene")
            {
                if (views != null && views.Length > 0)
                {
                    for (int i = 0; i < views.Length; i++)
                    {
                        views[i].enabled = true;
                        var boxCollider = views[i].LevelButton.GetComponent<BoxCollider>();
                        if (boxCollider != null)
                        {
                            boxCollider.enabled = true;
                        }
                    }
                }
            }

            gameObject.SetActive(false);
        }

        public void Show()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            if (SceneManager.GetActiveScene().name == "MapScene")
            {
                if (views != null && views.Length > 0)
                {
                    for (int i = 0; i < views.Length; i++)
                    {
                        views[i].enabled = false;
                        var boxCollider = views[i].LevelButton.GetComponent<BoxCollider>();
                        if (boxCollider != null)
                        {
                            boxCollider.enabled = false;
                        }
                    }
                }
            }
            mayShowNativeAlert = true;
            gameObject.SetActive(true);
        }

        private static void InternetConnectionLost()
        {
            Debug.Log("PopupLoadingNewContentView::InternetConnectionLost");

            var popupLoadingNewContentView = PopupManager.Instance.GetRegisteredPopup<PopupLoadingNewContentView>();
            if (popupLoadingNewContentView != null && popupLoadingNewContentView.mayShowNativeAlert)
            {
                // Clearing the flag here lets Update track progress again if the popup is shown
                // once more.
                popupLoadingNewContentView.internetConnectionLost = false;

                popupLoadingNewContentView.Hide();

                popupLoadingNewContentView.mayShowNativeAlert = false;

                var message = AndroidMessage.Create(Localization.Instance["alert_internet_lost_title"], Localization.Instance["alert_internet_error_body"], Localization.Instance["ok_title"]);
            }
        }

        /// <summary>
        /// Left empty, so a generic Close does not dismiss this popup; OnBtnCloseClick and Update
        /// go through Hide instead.
        /// </summary>
        public override void Close()
        {
        }
    }
}
