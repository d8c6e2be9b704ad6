/*
 * Reports the train 6_3 achievement to the game service context when the scene starts, and
 * otherwise adds nothing to the base controller.
 */
using CytaVan.UI;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.Scene.Game
{
    [CytaVan.Scene.SceneName("6_3_Train", "", false, false)]
    public class Train_6_3 : MivezoSceneController
    {
        void Start()
        {
            CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.ReportAchievment("ACHIEVEMENT_ID_TRAIN_6_3");
        }

    }
}
