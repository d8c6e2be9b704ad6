/*
 * Binds the scene named 1_1_ScorchedSparksTutotial to a controller that adds nothing to
 * MivezoSceneController.
 */
using CytaVan.Scene;
using Mivezo.Data;
using Mivezo.Data.Meta;
using Mivezo.Scene;
using Mivezo.Scene.Tutorial;
using Mivezo.UI.Controls;
using UnityEngine;

namespace Mivezo.Scene.Game
{
    [SceneName("1_1_ScorchedSparksTutotial")]
    public class ScorchedSparksTutorial_1_1 : MivezoSceneController
    {

    }
}
