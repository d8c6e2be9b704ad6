using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// A daily mission on daily map 03: a second assault. Its scene is added to the map's scene.
    /// </summary>
    [SceneName("DailyMission_03_Assault_02", "", true)]
    public class DailyMission_03_Assault_02 : MivezoSceneController
    {
    }
}
