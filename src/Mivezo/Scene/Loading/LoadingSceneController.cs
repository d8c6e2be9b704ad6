/*
 * Pass-through loading scene: once loaded it clears GameFactory and asks SceneLoader for the next
 * scene, so it only sits between two other scenes.
 */
using CytaVan.Scene;
using CytaVan.UI;
using Mivezo.Game;
using Mivezo.Loading.Gesture;
using Mivezo.Scene.Game;
using Mivezo.UI.Hud;
using UnityEngine;

namespace Mivezo.Scene.Loading
{
	[CytaVan.Scene.SceneName("BaseLoadingScene", "", false, false)]
	[LoadingScene]
	public class LoadingSceneController : MivezoSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
            GameFactory.Clear();
            SceneLoader.LoadNextScene(false);

		}
    }
}
