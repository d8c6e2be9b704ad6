using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Story level 5-2.
    /// </summary>
    [SceneName("5_2_GhoulDep")]
    public class GhoulDep_5_2 : MivezoSceneController
    {
    }
}
