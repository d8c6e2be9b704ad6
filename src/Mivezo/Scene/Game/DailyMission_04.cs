using CytaVan.Scene;
using Mivezo.Scene.Daily;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Daily map 04: its scene holds the map only; the mission of the day is added to it.
    /// </summary>
    [SceneName("DailyMission_04")]
    class DailyMission_04 : DailySceneController
    {
    }
}
