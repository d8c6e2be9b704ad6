/*
 * Declares three empty scene controllers that tie multiplayer scene names to MivezoSceneController
 * behaviour through the SceneName attribute, so SceneLoader can load each one by its type.
 */
namespace Mivezo.Scene.Multiplayer
{
    using CytaVan.Scene;

    [SceneName("0_DesertBase_1_FirstView", "", false, true)]
    public class DesertBase1Multiplayer : MivezoSceneController
    {

    }

    [SceneName("Multiplayer_Map_01", "", false, true)]
    public class EastSet1Multiplayer : MivezoSceneController
    {

    }

    [SceneName("Multiplayer_Tutorial", "", false, true)]
    public class TutorialMultiplayer : MivezoSceneController
    {

    }

}
