/*
 * Scene controller for 0_DesertBase_2 with no added behaviour; its attributes give the second
 * survival map's text keys, preview and leaderboard ID.
 */
using UnityEngine;
using CytaVan.Scene;
using Mivezo.Scene;
using Mivezo.Game.Units;
using Mivezo.Game.Wave;
using CytaVan.Core;
using Mivezo.Events;


namespace Mivezo.Scene.Game
{
    [SurvivalDescription("Survival_Single_2_title", "Survival_Single_2_main_obj_text", "map_preview_02")]
    [SceneName("0_DesertBase_2")]
    [LeaderBoardID("LEADERBOARD_ID_SURVIVAL_2")]
    public class DesertBase_2 : MivezoSceneController
    {
    }

}
