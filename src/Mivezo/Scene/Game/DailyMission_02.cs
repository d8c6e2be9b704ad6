using CytaVan.Scene;
using Mivezo.Scene.Daily;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Daily map 02: its scene holds the map only; the mission of the day is added to it.
    /// </summary>
    [SceneName("DailyMission_02")]
    class DailyMission_02 : DailySceneController
    {
    }
}
