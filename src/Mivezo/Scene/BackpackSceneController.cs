/*
 * Backpack scene controller, loaded from the "base" bundle, whose back action returns to whichever
 * scene was shown before it.
 */
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.Game;
using Mivezo.UI.Hud;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.Scene
{
	[CytaVan.Scene.SceneName("BackpackScene", "", false, false)]
    [CytaVan.Scene.BundleScene("base", true)]
	public class BackpackSceneController : MivezoSceneController
	{
        protected override void OnBack()
		{
			SceneLoader.LoadPrevScene(false);
		}
    }
}
