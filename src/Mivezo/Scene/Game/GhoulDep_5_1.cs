using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Story level 5-1.
    /// </summary>
    [SceneName("5_1_GhoulDep")]
    public class GhoulDep_5_1 : MivezoSceneController
    {
    }
}
