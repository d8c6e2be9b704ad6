using CytaVan.Game;
using CytaVan.UI;
using Mivezo.Game;
using Mivezo.Game.Multiplayer;
using Mivezo.Multiplayer.Player;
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
        protected override void OnLoaded()
        {
            base.OnLoaded();
            // The player's fighter comes through the network, so the foe gets it too; on arriving it
            // reports the player ready.
            if (PhotonNetwork.inRoom)
            {
                NetworkPlayerRoot.NetworkInstantiate(Vector3.zero, Quaternion.identity);
            }
        }
    }
}
