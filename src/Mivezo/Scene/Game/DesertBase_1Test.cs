/*
 * A second controller bound to the same 0_DesertBase_1 scene, leaderboard ID and survival
 * description as DesertBase_1, with no behaviour of its own.
 */
using UnityEngine;
using CytaVan.Scene;
using Mivezo.Scene;
using Mivezo.Game.Units;
using Mivezo.Game.Wave;
using CytaVan.Core;
using Mivezo.Events;
using Mivezo.Scene.Tutorial;

namespace Mivezo.Scene.Game
{
    [SceneName("0_DesertBase_1")]
    [LeaderBoardID("LEADERBOARD_ID_SURVIVAL_1")]
    [SurvivalDescription("Survival_Single_1_title", "Survival_Single_1_main_obj_text", "map_preview_01")]
    public class DesertBase_1Test : MivezoSceneController
    {
    }
}
