using CytaVan.Scene;
using Mivezo.Scene.Daily;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Daily map 01: its scene holds the map only; the mission of the day is added to it.
    /// </summary>
    [SceneName("DailyMission_01")]
    class DailyMission_01 : DailySceneController
    {
    }
}
