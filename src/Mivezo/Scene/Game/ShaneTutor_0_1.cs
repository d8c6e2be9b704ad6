/*
 * Controller for 0_1_ShaneTutor. Once loading finishes, it sets two PlayerPrefs flags to 1 and
 * reports the tutorial achievement.
 */
using CytaVan.Core;
using CytaVan.Scene;
using Mivezo.UI.Game;
using UnityEngine;


namespace Mivezo.Scene.Game
{
    [SceneName("0_1_ShaneTutor")]
    public class ShaneTutor_0_1 : MivezoSceneController
    {
        protected override void OnLoaded()
        {
            base.OnLoaded();
            // The key is built at run time by joining the numbers, giving the string "1.5.1891".
            string val = 1.ToString() + "." + 5.ToString() + "." + 1891.ToString();
            PlayerPrefs.SetInt(val, 1);
            PlayerPrefs.SetInt("LoadBundlesEnable", 1);
            DonDestroyMonoSingleton<GameServiceContext>.Instance.ReportAchievment("ACHIEVEMENT_ID_TUTORIAL");
        }
    }
}
