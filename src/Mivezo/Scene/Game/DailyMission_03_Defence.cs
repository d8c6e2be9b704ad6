using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// A daily mission on daily map 03: a defence. Its scene is added to the map's scene.
    /// </summary>
    [SceneName("DailyMission_03_Defence", "", true)]
    public class DailyMission_03_Defence : MivezoSceneController
    {
    }
}
