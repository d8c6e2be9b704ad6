/*
 * Survival map scene controller in the "base" bundle; back goes straight to the main scene,
 * whatever scene came before.
 */
using CytaVan.Core;
using CytaVan.Data;
using CytaVan.UI;
using Mivezo.Data;
using Mivezo.Game;
using Mivezo.Game.Survival;
using Mivezo.UI.Hud;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.Scene
{
    [CytaVan.Scene.SceneName("SurvivalMapScene", "", false, false)]
    [CytaVan.Scene.BundleScene("base", true)]
    public class SurvivalMapSceneController : MivezoSceneController
    {
		protected override void OnBack ()
		{
			SceneLoader.LoadScene<MainSceneController> (false);
		}
    }
}
