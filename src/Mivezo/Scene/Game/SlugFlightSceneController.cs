/*
 * Controller for FlaringoParticleTest. It draws a Main menu button one fifth of the screen wide
 * and one tenth high, which loads the main scene.
 */
using CytaVan.Core;
using CytaVan.Scene;
using Mivezo.Data;
using UnityEngine;

namespace Mivezo.Scene.Game
{
    [SceneName("FlaringoParticleTest")]
    public class SlugFlightSceneController : MivezoSceneController
    {
        private void OnGUI()
        {
			if (GUI.Button(new Rect(5f, 5f, Screen.width / 5, Screen.height / 10), "Main menu"))
			{
				SceneLoader.LoadScene<MainSceneController>();
			}
        }
    }
}
