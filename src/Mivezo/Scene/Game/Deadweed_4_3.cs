using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Story level 4-3.
    /// </summary>
    [SceneName("4_3_Deadweed")]
    public class Deadweed_4_3 : MivezoSceneController
    {
    }
}
