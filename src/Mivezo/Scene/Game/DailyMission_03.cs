using CytaVan.Scene;
using Mivezo.Scene.Daily;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Daily map 03: its scene holds the map only; the mission of the day is added to it.
    /// </summary>
    [SceneName("DailyMission_03")]
    class DailyMission_03 : DailySceneController
    {
    }
}
