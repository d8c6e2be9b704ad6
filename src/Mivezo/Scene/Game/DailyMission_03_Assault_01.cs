using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// A daily mission on daily map 03: an assault. Its scene is added to the map's scene.
    /// </summary>
    [SceneName("DailyMission_03_Assault_01", "", true)]
    public class DailyMission_03_Assault_01 : MivezoSceneController
    {
    }
}
