using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Story level 3-3.
    /// </summary>
    [SceneName("3_3_DarkPeriphery")]
    public class DarkPeriphery_3_3 : MivezoSceneController
    {
    }
}
