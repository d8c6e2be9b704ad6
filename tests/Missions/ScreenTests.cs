/*
 * Drives game screens built by hand as their scenes would wire them: the damage overlay, the
 * cut-scene bars and skip button, and the arena menu's music toggle and map button. Each test
 * starts a fresh engine and builds objects inactive so private fields can be set through
 * Scene.Set. It then activates them, steps frames and checks sprite alphas, positions, saved
 * settings or loaded scenes. The music test restarts the engine on the same data folder to check
 * what survives a fresh start.
 */
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    [Collection("Engine")]
    public class ScreenTests
    {
        [Fact]
        public void TheDamageOverlay_FlashesToHalfAndFadesOut_EvenWhileTheGameIsPaused()
        {
            MissionWorld.Start();
            GameObject screen = MissionWorld.Object("Damage");
            screen.SetActive(false);
            DamageView view = screen.AddComponent<DamageView>();
            // The four edge sprites are children of the screen, each assigned to the view field
            // whose name it carries.
            tk2dSlicedSprite[] sprites = new tk2dSlicedSprite[4];
            string[] fields = { "_upSprite", "_lowerSprite", "_leftSprite", "_rightSprite" };
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i] = MissionLevel.Child(screen, fields[i], true).AddComponent<tk2dSlicedSprite>();
                Scene.Set(view, fields[i], sprites[i]);
            }
            // The controller is added after the view's fields are filled and before activation, so
            // the view already holds its sprites when the object goes live.
            DamageController damage = screen.AddComponent<DamageController>();
            screen.SetActive(true);
            Assert.Equal(0f, sprites[0].color.a);

            // With time scale at zero the flash still runs, and three frames bring the overlay to
            // half alpha.
            Time.timeScale = 0f;
            damage.Damage();
            MissionWorld.Frames(3);
            Assert.Equal(0.5f, sprites[2].color.a, 3);

            // A second hit while fading out starts the flash again from where it is.
            MissionWorld.Frames(1);
            float fading = sprites[2].color.a;
            Assert.True(fading < 0.5f && fading > 0f);
            damage.Damage();
            MissionWorld.Frames(1);
            Assert.True(sprites[2].color.a > fading);

            MissionWorld.Frames(10);
            Assert.Equal(0f, sprites[3].color.a, 3);
            // Restored so later tests in the collection run with normal time.
            Time.timeScale = 1f;
        }

        [Fact]
        public void TheCutSceneBars_SlideInAndOut_AndEnterPressesTheSkipButton()
        {
            MissionWorld.Start();
            GameObject screen = MissionWorld.Object("CutScene");
            screen.SetActive(false);
            CutSceneView view = screen.AddComponent<CutSceneView>();
            GameObject top = MissionLevel.Child(screen, "Top", true);
            GameObject bottom = MissionLevel.Child(screen, "Bottom", true);
            // The bars start at ±1.4. Six frames of showing bring the top to -0.65 and the bottom
            // to 0.65, and six frames of hiding put the top back at 1.4.
            top.transform.localPosition = new Vector3(0, 1.4f, 0);
            bottom.transform.localPosition = new Vector3(0, -1.4f, 0);
            tk2dButton skip = MissionLevel.Child(screen, "Skip", true).AddComponent<tk2dButton>();
            MessageReceiver cutScene = MissionWorld.Object("CutSceneScript").AddComponent<MessageReceiver>();
            skip.targetObject = cutScene.gameObject;
            skip.messageName = "OpenDoor";
            Scene.Set(view, "_topScreen", top);
            Scene.Set(view, "_bottomScreen", bottom);
            Scene.Set(view, "_skipButton", skip);
            Scene.Set(view, "_dialogueText", MissionLevel.Child(screen, "Text", true).AddComponent<TextMesh>());
            screen.SetActive(true);
            MissionWorld.Frames(1);

            view.ShowScreens(true);
            MissionWorld.Frames(6);
            Assert.Equal(-0.65f, top.transform.localPosition.y, 3);
            Assert.Equal(0.65f, bottom.transform.localPosition.y, 3);
            view.ShowScreens(false);
            MissionWorld.Frames(6);
            Assert.Equal(1.4f, top.transform.localPosition.y, 3);

            // Enter is pressed for one frame and released for the next; across both, the skip
            // button's message reaches the cut-scene object exactly once.
            EngineHost.PressKey(KeyCode.Return);
            MissionWorld.Frames(1);
            EngineHost.ReleaseKey(KeyCode.Return);
            MissionWorld.Frames(1);
            Assert.Equal(1, cutScene.Received);
        }
    
        // The arena menu's music toggle as its scene wires it: its item's clicks toggle it, and each toggle
        // is sent to the menu.
        private static tk2dUIToggleButton ArenaMenuMusic()
        {
            // Loads the app before building the menu on whichever engine is running, so the helper
            // serves both before and after the restart.
            Mivezo.App.AppController.Instance.Load();
            GameObject menu = MissionWorld.Object("ArenaMenu");
            menu.SetActive(false);
            ArenaView view = menu.AddComponent<ArenaView>();
            GameObject button = MissionLevel.Child(menu, "Music", true);
            tk2dUIToggleButton music = button.AddComponent<tk2dUIToggleButton>();
            music.uiItem = button.AddComponent<tk2dUIItem>();
            // The toggle sends each change to the menu object, where the view handles it under
            // that method name.
            music.SendMessageTarget = menu;
            music.SendMessageOnToggleMethodName = "OnToggleMusic";
            Scene.Set(view, "btnMusic", music);
            menu.SetActive(true);
            return music;
        }

        [Fact]
        public void TheArenaMenusMusicToggle_SavesNoMusicWhenOff_AndGivesBackTheLastVolumeWhenOn_AfterAFreshStartToo()
        {
            MissionWorld.Start();
            tk2dUIToggleButton music = ArenaMenuMusic();
            Assert.True(music.IsOn);
            music.uiItem.SimulateClick();
            // Each click saves at once: reloading the model from disk gives 0 when off, and 0.5,
            // the last volume, when back on.
            Assert.Equal(0f, Mivezo.App.AppModel.Load().GameSetting.MusicVolume);
            music.uiItem.SimulateClick();
            Assert.Equal(0.5f, Mivezo.App.AppModel.Load().GameSetting.MusicVolume);
            // A third click leaves the music off before the restart.
            music.uiItem.SimulateClick();

            // Restarting on the same data folder keeps the saved settings, so the toggle comes up
            // off, and turning it on again restores 0.5.
            EngineHost.Start(Program.FindResources(), MissionWorld.DataFolder, null);
            music = ArenaMenuMusic();
            Assert.False(music.IsOn);
            music.uiItem.SimulateClick();
            Assert.Equal(0.5f, Mivezo.App.AppModel.Load().GameSetting.MusicVolume);
        }
    
        [Fact]
        public void TheArenaScreen_TakesTheFirstOpenFoe_AndItsMapButtonGoesBackToTheMapOnceConfirmed()
        {
            GameObject next = null;
            GameObject noNext = null;
            GameObject menu = null;
            // The setup callback adds the confirm popup and an inactive arena menu, and fills its
            // next buttons and scroll area before activation.
            MissionLevel level = MissionLevel.Load<Mivezo.Scene.Game.ScorchedSparks_1_2>(l =>
            {
                new GameObject("PopupConfirm").AddComponent<Mivezo.UI.Popup.PopupConfirmView>();
                menu = MissionWorld.Object("Arena");
                menu.SetActive(false);
                menu.AddComponent<ArenaView>();
                ArenaController arena = menu.AddComponent<ArenaController>();
                next = MissionLevel.Child(menu, "NextOn", true);
                noNext = MissionLevel.Child(menu, "NextOff", true);
                Scene.Set(arena, "_bntNextOn", next);
                Scene.Set(arena, "_bntNextOff", noNext);
                Scene.Set(arena, "_scrollableArea", MissionLevel.Child(menu, "Rivals", true).AddComponent<tk2dUIScrollableArea>());
                menu.SetActive(true);
            });
            level.Frames(1);
            // After one frame, the controller has picked the first open foe for the duel and shows
            // the active next button.
            Assert.Equal("BossPronto", Mivezo.App.AppController.Instance.Model.DuelSetting.Foe.Type);
            Assert.True(next.activeSelf);
            Assert.False(noNext.activeSelf);

            menu.SendMessage("OnBtnMapClick");
            level.Frames(2);
            // The map button only opens the confirmation. The map scene loads only after the
            // popup's accept, as the last scene loaded.
            Assert.DoesNotContain("MapScene", level.LoadedScenes);
            Mivezo.UI.Popup.PopupConfirmView popup = Object.FindObjectOfType<Mivezo.UI.Popup.PopupConfirmView>();
            popup.SendMessage("OnBtnAcceptClick");
            level.Frames(3);
            Assert.Equal("MapScene", level.LoadedScenes[level.LoadedScenes.Count - 1]);
        }
    }
}
