using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Story level 4-1.
    /// </summary>
    [SceneName("4_1_Deadweed")]
    public class Deadweed_4_1 : MivezoSceneController
    {
    }
}
