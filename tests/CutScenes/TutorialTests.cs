using CytaVan.Core;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene.Game;
using UnityEngine;
using Xunit;

namespace Tests.CutScenes
{
    [Collection("Engine")]
    public class TutorialTests
    {
        // The app's start loads the model before any menu scene.
        private static void StartApp()
        {
            CutSceneWorld.Start();
            MonoSingleton<AppController>.Instance.Load();
        }

        private static tk2dButton Button(string parentName, string name)
        {
            GameObject parent = new GameObject(parentName);
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.transform.position = new Vector3(3f, 1f, 0f);
            return go.AddComponent<tk2dButton>();
        }

        // The main scene's menu: the multiplayer button, a mission button, and a popup's button.
        private static CutScene_Multiplayer_MainScene MainScene(out tk2dButton multiplayer, out tk2dButton mission,
            out tk2dButton popupButton, out GameObject hand)
        {
            multiplayer = Button("btnMultiplayer", "Button");
            mission = Button("btnMissions", "Button");
            popupButton = Button("PopupDailyBonusBody", "btnTake");
            popupButton.targetObject = new GameObject("PopupDailyBonus");
            hand = new GameObject("hand2dFlip");
            hand.SetActive(false);
            CutScene_Multiplayer_MainScene tutor = CutSceneWorld.Inactive<CutScene_Multiplayer_MainScene>("Tutor");
            tutor.hand2dFlip = hand;
            tutor.offsetflip = new Vector3(0f, -1f, 0f);
            return tutor;
        }

        [Fact]
        public void MultiplayerTutor_OnTheMap_PointsTheHandAtTheMultiplayerButton_AndLeavesOnlyItAndThePopupsPressable()
        {
            StartApp();
            PlayerPrefs.SetInt("Tutor_CutMegaShopScene", 1);
            tk2dButton multiplayer, mission, popupButton;
            GameObject hand;
            CutScene_Multiplayer_MainScene tutor = MainScene(out multiplayer, out mission, out popupButton, out hand);
            tutor.gameObject.SetActive(true);

            CutSceneWorld.Frames(5);
            Assert.False(hand.activeSelf);
            Assert.True(multiplayer.enabled);
            Assert.False(mission.enabled);
            Assert.True(popupButton.enabled);

            CutSceneWorld.Frames(6);
            Assert.True(hand.activeSelf);
            Assert.Equal(new Vector3(3f, 0f, 0f), hand.transform.position);
        }

        [Fact]
        public void MultiplayerTutor_IsNotShownAgain_OnceMarkedDone()
        {
            StartApp();
            PlayerPrefs.SetInt("Tutor_CutMegaShopScene", 1);
            PlayerPrefs.SetInt("Tutor_Multiplayer", 1);
            tk2dButton multiplayer, mission, popupButton;
            GameObject hand;
            CutScene_Multiplayer_MainScene tutor = MainScene(out multiplayer, out mission, out popupButton, out hand);
            tutor.gameObject.SetActive(true);

            CutSceneWorld.Frames(15);
            Assert.False(hand.activeSelf);
            Assert.True(mission.enabled);
        }

        [Fact]
        public void MultiplayerTutor_WaitsForTheShopTutorOrLevel2_3()
        {
            StartApp();
            tk2dButton multiplayer, mission, popupButton;
            GameObject hand;
            CutScene_Multiplayer_MainScene tutor = MainScene(out multiplayer, out mission, out popupButton, out hand);
            tutor.gameObject.SetActive(true);
            CutSceneWorld.Frames(15);
            Assert.False(hand.activeSelf);
            Assert.True(mission.enabled);

            MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_3)).Status = LevelStatus.Completed;

            tutor = MainScene(out multiplayer, out mission, out popupButton, out hand);
            tutor.gameObject.SetActive(true);
            CutSceneWorld.Frames(15);
            Assert.True(hand.activeSelf);
            Assert.False(mission.enabled);
        }
    }
}
