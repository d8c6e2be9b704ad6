using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Story level 2-1.
    /// </summary>
    [SceneName("2_1_QuietLawn")]
    public class QuietLawn_2_1 : MivezoSceneController
    {
    }
}
