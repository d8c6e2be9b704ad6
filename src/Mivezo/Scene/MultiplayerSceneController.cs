/*
 * Scene controller for the multiplayer map scene, loaded from the base bundle; pressing back loads
 * the main scene.
 */
namespace Mivezo.Scene
{
    using CytaVan.Scene;

    [SceneName("MultiplayerMapScene", "", false, false)]
    [BundleScene("base", true)]
    public class MultiplayerSceneController : MivezoSceneController
    {
        protected override void OnBack()
        {
            SceneLoader.LoadScene<MainSceneController>(false);
        }
    }
}
