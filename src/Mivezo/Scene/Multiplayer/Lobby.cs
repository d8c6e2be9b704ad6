/*
 * Binds the multiplayer Lobby scene name to a controller with no behaviour beyond
 * MivezoSceneController.
 */
using CytaVan.Core;
using CytaVan.Game;
using CytaVan.UI;
using Mivezo.Game.Multiplayer;
using Mivezo.UI.Hud;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.Scene.Multiplayer
{
	[CytaVan.Scene.SceneName("Lobby", "", false, true)]
	public class Lobby : MivezoSceneController
    {
    }
}
