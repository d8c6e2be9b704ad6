/*
 * Map scene controller in the "base" bundle; back always loads the main scene rather than the
 * previous one.
 */
using CytaVan.Core;
using CytaVan.Data;
using CytaVan.UI;
using Mivezo.Data;
using Mivezo.Game;
using Mivezo.UI.Hud;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.Scene
{
    [CytaVan.Scene.SceneName("MapScene", "", false, false)]
    [CytaVan.Scene.BundleScene("base", true)]
    public class MapSceneController : MivezoSceneController
    {
		protected override void OnBack ()
		{
			SceneLoader.LoadScene<MainSceneController> (false);
		}
    }
}
