using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// A daily mission on daily map 01: an assault. Its scene is added to the map's scene.
    /// </summary>
    [SceneName("DailyMission_01_Assault_01", "", true)]
    public class DailyMission_01_Assault_01 : MivezoSceneController
    {
    }
}
