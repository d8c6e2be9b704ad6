using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// A daily mission on daily map 02: an assault. Its scene is added to the map's scene.
    /// </summary>
    [SceneName("DailyMission_02_Assault", "", true)]
    public class DailyMission_02_Assault : MivezoSceneController
    {
    }
}
