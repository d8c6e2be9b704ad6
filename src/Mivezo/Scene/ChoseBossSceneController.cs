/*
 * Names the ChoseBossScene controller; all of its behaviour comes from MivezoSceneController.
 */
using CytaVan.Scene;
using Mivezo.UI.Hud;
using UnityEngine;

namespace Mivezo.Scene
{
    [CytaVan.Scene.SceneName("ChoseBossScene", "", false, false)]
    public class ChoseBossSceneController : MivezoSceneController
    {

    }
}
