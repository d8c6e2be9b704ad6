using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Story level 3-1.
    /// </summary>
    [SceneName("3_1_DarkPeriphery")]
    public class DarkPeriphery_3_1 : MivezoSceneController
    {
    }
}
