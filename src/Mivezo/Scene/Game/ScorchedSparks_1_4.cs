/*
 * Binds the 1_4_ScorchedSparks scene to a controller with no added behaviour.
 */
using CytaVan.Scene;
using Mivezo.Scene.Tutorial;
using UnityEngine;

namespace Mivezo.Scene.Game
{
    [SceneName("1_4_ScorchedSparks")]
    public class ScorchedSparks_1_4 : MivezoSceneController
    {

    }
}
