/*
 * Binds the MissionScene name to a controller that adds nothing to MivezoSceneController.
 */
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.Game;
using Mivezo.UI.Hud;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.Scene
{
    [CytaVan.Scene.SceneName("MissionScene", "", false, false)]
    public class MissionSceneController : MivezoSceneController
    {
      
    }
}
