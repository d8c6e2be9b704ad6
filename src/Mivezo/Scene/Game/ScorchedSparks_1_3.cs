using CytaVan.Scene;
using Mivezo.Game;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Enemy;
using Mivezo.Managers;
using Mivezo.Scene.Tutorial;
using Mivezo.Sound;
using Mivezo.UI.Game;
using Mivezo.UI.Personal;
using UnityEngine;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Level 1-3; all behaviour comes from MivezoSceneController.
    /// </summary>
    [SceneName("1_3_ScorchedSparks")]
    public class ScorchedSparks_1_3 : MivezoSceneController
    {
       
    }
}
