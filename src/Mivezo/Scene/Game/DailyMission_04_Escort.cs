using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// A daily mission on daily map 04: an escort. Its scene is added to the map's scene.
    /// </summary>
    [SceneName("DailyMission_04_Escort", "", true)]
    public class DailyMission_04_Escort : MivezoSceneController
    {
    }
}
