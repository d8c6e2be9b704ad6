/*
 * Once the scene has loaded, starts an additive load through SceneLoader and then removes this
 * controller component.
 */
using UnityEngine;

namespace Mivezo.Scene.Daily
{
    class DailySceneController : MivezoSceneController
    {
        protected override void OnLoaded()
        {
            base.OnLoaded();

            SceneLoader.LoadAdditiveScene(false);
            Destroy(this);
        }
    }
}
