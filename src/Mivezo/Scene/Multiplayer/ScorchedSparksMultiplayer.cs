using CytaVan.Game;
using CytaVan.UI;
using Mivezo.Game;
using Mivezo.Game.Multiplayer;
using Mivezo.UI.Hud;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.Scene.Multiplayer
{
	/// <summary>
	/// Multiplayer arena scene. Its last attribute flag is true, as in the lobby.
	/// </summary>
	[CytaVan.Scene.SceneName("ScorchedSparksMultiplayer", "", false, true)]
    public class ScorchedSparksMultiplayer : MivezoSceneController
    {
    }
}
