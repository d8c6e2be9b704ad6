/*
 * Binds the 1_2_ScorchedSparks scene to a controller with no added behaviour.
 */
using CytaVan.Scene;
using Mivezo.Scene;

namespace Mivezo.Scene.Game
{
    [SceneName("1_2_ScorchedSparks")]
    public class ScorchedSparks_1_2 : MivezoSceneController
    {
    }
}
