/*
 * Main menu scene. After loading it sets two integer flags in PlayerPrefs, one under a key built
 * from three numbers joined with dots ("1.5.1891") and one named LoadBundlesEnable. Its back
 * action asks for confirmation before quitting the application.
 */
using CytaVan.Core;
using CytaVan.Game;
using CytaVan.Scene;
using CytaVan.Social;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Game.Multiplayer;
using Mivezo.UI.Hud;
using Mivezo.UI.Popup;
using System;
using UnityEngine;

namespace Mivezo.Scene
{
    [CytaVan.Scene.SceneName("MainScene", "", false, false)]
    [CytaVan.Scene.BundleScene("base", true)]
    public class MainSceneController : MivezoSceneController
    {
        protected override void OnLoaded()
        {
            base.OnLoaded();

            string key = 1.ToString() + "." + 5.ToString() + "." + 1891.ToString();
            PlayerPrefs.SetInt(key, 1);

            PlayerPrefs.SetInt("LoadBundlesEnable", 1);
        }

        protected override void OnBack()
        {
            PopupConfirmView popup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
            // With no confirm popup registered, back does nothing.
            if (popup)
            {
                popup.Show("quit_title", (Action)(() => Application.Quit()), null, true, true);
            }
        }
    }
}
