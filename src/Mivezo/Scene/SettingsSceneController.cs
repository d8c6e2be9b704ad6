/*
 * Settings scene controller. On load it calls the SDK binding's AMRichMediaShow, and its back
 * action returns to the previous scene through SceneLoader.
 */
using CytaVan.UI;
using CytaVan.Utils;
using Mivezo.Game;
using Mivezo.UI.Hud;
using UnityEngine;
using BI_EventData;

namespace Mivezo.Scene 
{
    [CytaVan.Scene.SceneName("SettingsScene", "", false, false)]
    [CytaVan.Scene.BundleScene("base", true)]
    public class SettingsSceneController : MivezoSceneController
    {
        protected override void OnLoaded()
        {    
            CytaVanSdkBinding.Instance.AMRichMediaShow(string.Empty);
        }

        protected override void OnBack()
        {
            SceneLoader.LoadPrevScene(false);
        }
    }
}
