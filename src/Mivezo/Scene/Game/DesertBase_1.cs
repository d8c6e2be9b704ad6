/*
 * Scene controller for 0_DesertBase_1 with no added behaviour; its attributes supply the survival
 * text keys, the preview image key and the leaderboard ID.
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
    [SurvivalDescription("Survival_Single_1_title", "Survival_Single_1_main_obj_text", "map_preview_01")]
    [SceneName("0_DesertBase_1")]
    [LeaderBoardID("LEADERBOARD_ID_SURVIVAL_1")]
    public class DesertBase_1 : MivezoSceneController
    {
    }
}
