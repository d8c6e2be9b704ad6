/*
 * Scene controller for 1_East_Survival_1 with no added behaviour; its attributes give the third
 * survival map's text keys, preview and leaderboard ID.
 */
using UnityEngine;
using Mivezo.Scene;
using Mivezo.Game.Units;
using Mivezo.Game.Wave;
using CytaVan.Scene;
using Mivezo.Events;
using CytaVan.Core;

namespace Mivezo.Scene.Game
{
    [SceneName("1_East_Survival_1")]
    [LeaderBoardID("LEADERBOARD_ID_SURVIVAL_3")]
    [SurvivalDescription("Survival_Single_3_title", "Survival_Single_3_main_obj_text", "map_preview_03")]
    public class EastSurvival_1 : MivezoSceneController
    {
    }
}
