using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// A daily mission on daily map 01: an escort. Its scene is added to the map's scene.
    /// </summary>
    [SceneName("DailyMission_01_Escort_01", "", true)]
    public class DailyMission_01_Escort_01 : MivezoSceneController
    {
    }
}
