/*
 * Controller for 2_3_QuietLawn@yoga that starts the TargetMakrerTurnOff coroutine on Start.
 */
using System.Collections;
using System.Collections.Generic;
using CytaVan.Scene;
using Mivezo.Game.UI;
using Mivezo.Scene.Tutorial;
using Mivezo.UI.Game;
using Mivezo.UI.YogaTutorial;
using UnityEngine;
using Mivezo.Network;
using Mivezo.Data.Meta;
using Mivezo.Data;
using CytaVan.Core;

namespace Mivezo.Scene.Game
{ 
    [SceneName("2_3_QuietLawn@yoga")]
    public class QuietLawn_2_3_yoga : MivezoSceneController
    {
        private void Start()
        {
            StartCoroutine(TargetMakrerTurnOff());
        }

        private IEnumerator TargetMakrerTurnOff()
        {
            // WaitForSeconds counts scaled time, so if Time.timeScale is 0 this wait never ends.
            yield return new WaitForSeconds(2f);
        }

    }
}
