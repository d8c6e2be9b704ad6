/*
 * Checks two menu tutorials after the app model is loaded. The multiplayer tutorial runs only once
 * the shop tutorial is marked done or level 2-3 is completed, and not after its own flag is set.
 * When it runs, it disables the mission button while the multiplayer and popup buttons stay
 * enabled, then shows a hand by the multiplayer button. The survival tutorial, given the map
 * views, enables only one map's play button and points a hand at it, then at the start button, and
 * sets its done flag after the start press. It stays away when a map has a score or the flag is
 * set.
 */
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene.Game;
using Mivezo.UI.Survival;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.CutScenes
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, since they share the engine and
    /// PlayerPrefs.
    /// </summary>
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
            // Every button sits at (3,1,0), so with offsetflip (0,-1,0) the hand is expected at
            // (3,0,0).
            go.transform.position = new Vector3(3f, 1f, 0f);
            return go.AddComponent<tk2dButton>();
        }

        // The main scene's menu: the multiplayer button, a mission button, and a popup's button.
        private static CutScene_Multiplayer_MainScene MainScene(out tk2dButton multiplayer, out tk2dButton mission,
            out tk2dButton popupButton, out GameObject hand)
        {
            multiplayer = Button("btnMultiplayer", "Button");
            mission = Button("btnMissions", "Button");
            // The popup's button sits under PopupDailyBonusBody and targets a PopupDailyBonus
            // object. The tests expect it to stay enabled while the tutorial disables the mission
            // button.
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
            // Marks the shop tutorial done, which is one of the two conditions the third test
            // shows the tutorial waits for.
            PlayerPrefs.SetInt("Tutor_CutMegaShopScene", 1);
            tk2dButton multiplayer, mission, popupButton;
            GameObject hand;
            CutScene_Multiplayer_MainScene tutor = MainScene(out multiplayer, out mission, out popupButton, out hand);
            tutor.gameObject.SetActive(true);

            // At 5 frames the buttons are already set but the hand is still hidden; it appears
            // within 6 more frames.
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
            // With its own flag set, the tutorial neither shows the hand nor disables the mission
            // button.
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
            // The test counts on neither the shop flag nor level 2-3 being set here, so this first
            // menu shows no hand.
            CutScene_Multiplayer_MainScene tutor = MainScene(out multiplayer, out mission, out popupButton, out hand);
            tutor.gameObject.SetActive(true);
            CutSceneWorld.Frames(15);
            Assert.False(hand.activeSelf);
            Assert.True(mission.enabled);

            // Completing level 2-3 is the other way to let the tutorial run.
            MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_3)).Status = LevelStatus.Completed;

            // A fresh menu is built and started, so the tutorial's check runs again with the level
            // completed.
            tutor = MainScene(out multiplayer, out mission, out popupButton, out hand);
            tutor.gameObject.SetActive(true);
            CutSceneWorld.Frames(15);
            Assert.True(hand.activeSelf);
            Assert.False(mission.enabled);
        }
    

        private static GameObject Hand(string name)
        {
            GameObject hand = new GameObject(name);
            hand.AddComponent<MeshRenderer>();
            // Hands start inactive, and the tests tell which hand the tutorial chose by which one
            // is active.
            hand.SetActive(false);
            return hand;
        }

        // The survival menu with its maps, each with its play button, and the tutorial beside it.
        private static CutScene_BackpackScene_Survival SurvivalMenu(out List<SurvivalMapItemView> maps)
        {
            maps = new List<SurvivalMapItemView>();
            for (int i = 0; i < 3; i++)
            {
                SurvivalMapItemView map = CutSceneWorld.Inactive<SurvivalMapItemView>("Map" + i);
                // Maps sit 2.88 apart, at x = 0, 2.88 and 5.76, each with its play button at the
                // map's own position.
                map.transform.position = new Vector3(i * 2.88f, 0f, 0f);
                tk2dButton play = new GameObject("btnPlay").AddComponent<tk2dButton>();
                play.transform.SetParent(map.transform);
                play.transform.localPosition = Vector3.zero;
                // Each map's play button goes into the map's private _curButton array, and
                // CurButton(0) reads it back in the tests.
                CutSceneWorld.Set(map, "_curButton", new[] { play });
                map.gameObject.SetActive(true);
                maps.Add(map);
            }
            CutScene_BackpackScene_Survival tutor = CutSceneWorld.Inactive<CutScene_BackpackScene_Survival>("Tutorial");
            tutor.hand2d = Hand("hand2d");
            tutor.hand2dFlip = Hand("hand2dFlip");
            tutor.BtnStart = new GameObject("btnStart").AddComponent<tk2dButton>();
            tutor.AppStore = new GameObject("AppStore");
            tutor.AppStore.SetActive(false);
            tutor.Gifts = new GameObject("Gifts");
            tutor.Gifts.SetActive(false);
            tutor.gameObject.SetActive(true);
            return tutor;
        }

        [Fact]
        public void SurvivalTutor_PointsAtOneMap_TakesOnlyItsPress_ThenTheStart_AndMarksItselfDone()
        {
            StartApp();
            List<SurvivalMapItemView> maps;
            CutScene_BackpackScene_Survival tutor = SurvivalMenu(out maps);
            // One frame before StartScene lets the components start; the tutorial then gets the
            // map list through SendMessage.
            CutSceneWorld.Frames(1);
            tutor.gameObject.SendMessage("StartScene", maps);
            CutSceneWorld.Frames(2);

            tk2dButton[] plays = maps.Select(m => m.CurButton(0)).ToArray();
            // Exactly one play button is left enabled. Whichever hand is active must be within 2
            // units of that button.
            Assert.Single(plays, b => b.enabled);
            tk2dButton chosen = plays.First(b => b.enabled);
            GameObject hand = tutor.hand2d.activeSelf ? tutor.hand2d : tutor.hand2dFlip;
            Assert.True(hand.activeSelf);
            Assert.True((hand.transform.position - chosen.transform.position).magnitude < 2f);
            Assert.False(tutor.BtnStart.enabled);

            // Other presses than the one asked for do nothing.
            tutor.BtnStart.Touch();
            // Touching the disabled start button and a disabled play button must neither set the
            // done flag nor enable the start button.
            plays.First(b => !b.enabled).Touch();
            CutSceneWorld.Frames(1);
            // GetInt returns 0 for an unset key, so 0 here means the flag was never written.
            Assert.Equal(0, PlayerPrefs.GetInt("Tutor_CutSurvivalComplete"));
            Assert.False(tutor.BtnStart.enabled);

            chosen.Touch();
            CutSceneWorld.Frames(1);
            Assert.True(tutor.BtnStart.enabled);
            Assert.True(tutor.hand2dFlip.activeSelf);
            Assert.False(tutor.hand2d.activeSelf);
            // The start button stays at the origin, so the flip hand must come within 2 units of
            // it.
            Assert.True((tutor.hand2dFlip.transform.position - tutor.BtnStart.transform.position).magnitude < 2f);

            tutor.BtnStart.Touch();
            CutSceneWorld.Frames(1);
            Assert.False(tutor.hand2d.activeSelf);
            Assert.False(tutor.hand2dFlip.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("Tutor_CutSurvivalComplete"));
        }

        [Fact]
        public void SurvivalTutor_IsNotShown_WhenAMapHasAlreadyBeenPlayed()
        {
            StartApp();
            List<SurvivalMapItemView> maps;
            CutScene_BackpackScene_Survival tutor = SurvivalMenu(out maps);
            // A score on one map is enough to keep the tutorial from starting, and every play
            // button stays enabled.
            CutSceneWorld.Set(maps[1], "score", 120);
            CutSceneWorld.Frames(1);
            tutor.gameObject.SendMessage("StartScene", maps);
            CutSceneWorld.Frames(3);

            Assert.False(tutor.hand2d.activeSelf);
            Assert.False(tutor.hand2dFlip.activeSelf);
            Assert.All(maps, m => Assert.True(m.CurButton(0).enabled));
        }
   

        [Fact]
        public void SurvivalTutor_IsNotShownAgain_OnceMarkedDone()
        {
            StartApp();
            // With the done flag already set, the start button is left enabled as well.
            PlayerPrefs.SetInt("Tutor_CutSurvivalComplete", 1);
            List<SurvivalMapItemView> maps;
            CutScene_BackpackScene_Survival tutor = SurvivalMenu(out maps);
            CutSceneWorld.Frames(1);
            tutor.gameObject.SendMessage("StartScene", maps);
            CutSceneWorld.Frames(3);

            Assert.False(tutor.hand2d.activeSelf);
            Assert.False(tutor.hand2dFlip.activeSelf);
            Assert.True(tutor.BtnStart.enabled);
            Assert.All(maps, m => Assert.True(m.CurButton(0).enabled));
        }
    }
}
