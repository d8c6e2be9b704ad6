/*
 * Boot scene: it picks the tk2d asset platform from the screen width, loads the app controller and
 * counts launches in PlayerPrefs. After 0.4 s it hands off to the download scene, targeting either
 * the first tutorial or the main scene.
 */
using CytaVan.Core;
using CytaVan.Scene;
using CytaVan.Social;
using CytaVan.UI;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.Scene.Game;
using Mivezo.Scene.Loading;
using Mivezo.UI.Hud;
using System.Collections;
using UnityEngine;

namespace Mivezo.Scene
{
    [CytaVan.Scene.SceneName("SplashScene", "", false, false)]
    public class SplashSceneController : MivezoSceneController
    {
        protected override void OnLoad()
        {
            // Example: a 1920-pixel-wide main camera selects "2x"; exactly 1280 selects "1x".
            if (Camera.main.pixelWidth > 1280)
            {
                tk2dSystem.CurrentPlatform = "2x";
            }
            else
            {
                tk2dSystem.CurrentPlatform = "1x";
            }

            MonoSingleton<AppController>.Instance.Load();
            IncrementLaunchCount();
            StartCoroutine(Wait());
        }

        /// <summary>
        /// The first launch stores 1, and each later launch stores one more: 2, 3 and so on.
        /// </summary>
        private void IncrementLaunchCount()
        {
            if (PlayerPrefsSystem.HasKey("LaunchCount"))
            {
                var count = PlayerPrefs.GetInt("LaunchCount");
                PlayerPrefs.SetInt("LaunchCount", ++count);
            }
            else
            {
                PlayerPrefs.SetInt("LaunchCount", 1);
            }
        }

        private IEnumerator Wait()
        {
            yield return new WaitForSeconds(0.4f);
            var nextScene = typeof(ShaneTutor_0_1);
            // The tutorial is chosen until a preference key named after the ShaneTutor_0_1 type
            // exists; no bundles are requested either way.
            if (PlayerPrefsSystem.HasKey(typeof(ShaneTutor_0_1).Name))
            {
                nextScene = typeof(MainSceneController);
            }
            DonDestroyMonoSingleton<DownloadManager>.Instance.LoadBundlesWithDownloadScene(new string[0], nextScene);
        }
    }
}
