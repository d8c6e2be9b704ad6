using CytaVan.Scene;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// A daily mission on daily map 02: a defence. Its scene is added to the map's scene.
    /// </summary>
    [SceneName("DailyMission_02_Defence", "", true)]
    public class DailyMission_02_Defence : MivezoSceneController
    {
    }
}
