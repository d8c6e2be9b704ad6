/*
 * Shop scene controller, registered in the "base" bundle, whose back action returns to whichever
 * scene was shown before it.
 */
using CytaVan.Core;
using CytaVan.Scene;
using CytaVan.UI;
using Mivezo.UI.Hud;
using UnityEngine;

namespace Mivezo.Scene
{
    [CytaVan.Scene.SceneName("ShopScene", "", false, false)]
    [CytaVan.Scene.BundleScene("base", true)]
    public class ShopSceneController : MivezoSceneController
    {
        protected override void OnBack()
        {
            SceneLoader.LoadPrevScene(false);
        }
    }
}
