using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// A daily mission on daily map 04: an assault. Its scene is added to the map's scene.
    /// </summary>
    [SceneName("DailyMission_04_Assault", "", true)]
    public class DailyMission_04_Assault : MivezoSceneController
    {
    }
}
