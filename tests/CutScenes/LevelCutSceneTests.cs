/*
 * Drives level 2-1's opening cut scene frame by frame and checks what it does to the level around
 * it. It raises the static play event at its start and end, and holds the level through the
 * controller's cut scene flag and the disabled Attack input. It swaps a damaged blaster clone
 * under Eli's shot point and runs the camera track with the UI camera off. When it ends or is
 * skipped, it hands all of these back. Level() builds each component inactive and activates it
 * only after its private fields are set.
 */
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Core.Input;
using CytaVan.UI.Camera;
using Mivezo.App;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.Scene;
using Mivezo.Scene.Game;
using Mivezo.UI.Game;
using Mivezo.UI.Game.Camera;
using UnityEngine;
using Xunit;

namespace Tests.CutScenes
{
    /// <summary>
    /// Level 2-1's opening (CutScene_2_1_5), as its scene holds it: the cut scene's screens and skip
    /// button, the cameras, Eli with his blaster, and the blaster the scene swaps in.
    /// </summary>
    [Collection("Engine")]
    public class LevelCutSceneTests
    {
        private GameController _game;
        private CutSceneView _view;
        private GameObject _mainCamera;
        private GameObject _uiCamera;
        private EliController _eli;
        private CutScene_2_1_5 _cutScene;
        /// <summary>
        /// Records each isPlaying flag the static play event reports, in order: true at the start
        /// and false at the end.
        /// </summary>
        private readonly List<bool> _events = new List<bool>();

        private void Level()
        {
            CutSceneWorld.Start();
            // Load runs first, so the model and its mission setting exist when the mission is
            // assigned.
            AppController.Instance.Load();
            AppController.Instance.Model.MissionSetting.Mission = typeof(QuietLawn_2_1);
            _game = new GameObject("GameController").AddComponent<GameController>();

            _view = CutSceneWorld.Inactive<CutSceneView>("CutSceneView");
            CutSceneWorld.Set(_view, "_topScreen", new GameObject("TopScreen"));
            CutSceneWorld.Set(_view, "_bottomScreen", new GameObject("BottomScreen"));
            tk2dButton skip = new GameObject("SkipButton").AddComponent<tk2dButton>();
            skip.messageName = "Skip";
            // The skip button starts hidden. The tests expect the scene to show it from the 4 s
            // mark and to hide it again before the fade.
            skip.gameObject.SetActive(false);
            CutSceneWorld.Set(_view, "_skipButton", skip);
            CutSceneWorld.Set(_view, "_speakerIcon", new GameObject("Speaker").AddComponent<tk2dSprite>());
            CutSceneWorld.Set(_view, "_dialogueText", new GameObject("Dialogue").AddComponent<TextMesh>());
            _view.gameObject.SetActive(true);

            // The main camera carries the components the scene drives: its Animation plays the
            // camera track, and CameraSmoothFollow is disabled during the scene and enabled again
            // at its end.
            _mainCamera = new GameObject("MainCamera");
            _mainCamera.AddComponent<Camera>();
            _mainCamera.AddComponent<Animation>();
            _mainCamera.AddComponent<CameraFade>();
            _mainCamera.AddComponent<CameraSmoothFollow>();
            // The UI camera needs no components, because the tests only check that the scene
            // deactivates it and later reactivates it.
            _uiCamera = new GameObject("UICamera");

            _eli = CombatScene.Unit<EliController>("Eli", Vector3.zero, "AllyLayer", eli =>
            {
                eli.gameObject.tag = "Player";
                eli.gameObject.AddComponent<UnitPathFinder>();
                GameObject shotPoint = new GameObject("ShotPoint");
                shotPoint.transform.parent = eli.transform;
                // Eli's current blaster is the first child of ShotPoint, which the Blaster
                // property reads. After the swap, that child is named DamageBlaster(Clone).
                new GameObject("SlugBlaster(Clone)").transform.parent = shotPoint.transform;
                Scene.Set(eli, "_shotPoint", shotPoint.transform);
            });

            // This is the template for the swapped-in blaster. Its Animation starts disabled and
            // its AudioSource silent, so the checks at 2.5 s and 3.5 s can see the scene turn them
            // on in the clone.
            GameObject damagedBlaster = new GameObject("DamageBlaster");
            damagedBlaster.AddComponent<Animation>().enabled = false;
            damagedBlaster.AddComponent<AudioSource>();

            _cutScene = CutSceneWorld.Inactive<CutScene_2_1_5>("CutScene_2_1_5");
            CutSceneWorld.Set(_cutScene, "gameController", _game);
            CutSceneWorld.Set(_cutScene, "startBlackPlane", new GameObject("BlackPlane"));
            _cutScene.DamageBlaster = damagedBlaster;
            // The handler is subscribed before activation so that the event raised as the scene
            // starts is caught. Because the event is static, each test removes the handler in
            // finally, or it would keep receiving later tests' events.
            MivezoCutScene.OnPlayCutSceneEvent += OnPlayCutScene;
            _cutScene.gameObject.SetActive(true);
        }

        private void OnPlayCutScene(object cutScene, bool isPlaying)
        {
            _events.Add(isPlaying);
        }

        private bool LevelHeld
        {
            // The level counts as held only while both parts are true: the controller reports a
            // playing cut scene and the Attack input event is off.
            get { return _game.IsPlayCutScene && !InputManager.Instance.IsEventEnabled(InputEvent.Attack); }
        }

        private GameObject Blaster
        {
            // Reads Eli's private shot point and returns its first child, which is the blaster
            // currently in hand.
            get { return Scene.Get<Transform>(_eli, "_shotPoint").GetChild(0).gameObject; }
        }

        private void PressEnter()
        {
            // Return is held for one frame and released, then one more frame runs. The skip test
            // shows that Return ends the scene only while the skip button is shown.
            EngineHost.PressKey(KeyCode.Return);
            CutSceneWorld.Frames(1);
            EngineHost.ReleaseKey(KeyCode.Return);
            CutSceneWorld.Frames(1);
        }

        [Fact]
        public void Opening_PlaysItsPartsInOrder_HoldsTheLevel_AndHandsItBackAtItsEnd()
        {
            Level();
            try
            {
                CutSceneWorld.Frames(1);
                Assert.Equal(new[] { true }, _events);
                Assert.True(LevelHeld);

                // 1 s: the camera's track, the UI camera off, the damaged blaster in Eli's hand.
                CutSceneWorld.Frames(11);
                // Frame counts add up from activation: 1 + 11 = 12 frames have run at this point.
                Assert.True(_mainCamera.GetComponent<Animation>().isPlaying);
                Assert.False(_mainCamera.GetComponent<CameraSmoothFollow>().enabled);
                Assert.False(_uiCamera.activeSelf);
                Assert.Equal("DamageBlaster(Clone)", Blaster.name);

                // 2.5 s: Eli's intro; a second later the blaster's sound.
                CutSceneWorld.Frames(15);
                Assert.True(Blaster.GetComponent<Animation>().enabled);
                Assert.False(Blaster.GetComponent<AudioSource>().isPlaying);
                CutSceneWorld.Frames(15);
                Assert.True(Blaster.GetComponent<AudioSource>().isPlaying);

                // 4 s: Eli speaks, and the scene may be skipped.
                Assert.Equal("icon_eli", _view.SpeakerIcon);
                Assert.Equal(Localization.Instance["2_2_cutscene_1_text_01"], _view.DialogueText);
                Assert.True(_view.SkipButton.gameObject.activeSelf);

                // 9 s: Pronto answers.
                CutSceneWorld.Frames(56);
                Assert.Equal("icon_pronto", _view.SpeakerIcon);
                Assert.Equal(Localization.Instance["2_2_cutscene_1_text_02"], _view.DialogueText);
                Assert.True(LevelHeld);

                // 13 s: the screens go and the scene fades out; no skipping any more.
                CutSceneWorld.Frames(40);
                Assert.False(_view.SkipButton.gameObject.activeSelf);
                Assert.True(_cutScene.gameObject.activeSelf);
                Assert.True(LevelHeld);

                // 14 s: the level goes on.
                CutSceneWorld.Frames(10);
                Assert.False(_cutScene.gameObject.activeSelf);
                // The end event follows the start event exactly once, giving [true, false].
                Assert.Equal(new[] { true, false }, _events);
                Assert.False(LevelHeld);
                Assert.True(_mainCamera.GetComponent<CameraSmoothFollow>().enabled);
                Assert.True(_uiCamera.activeSelf);
            }
            finally
            {
                MivezoCutScene.OnPlayCutSceneEvent -= OnPlayCutScene;
            }
        }

        [Fact]
        public void Opening_SkipButtonEndsItAtOnce_WhileItIsAllowed_AndNotBefore()
        {
            Level();
            try
            {
                // 2 s: the skip button is not shown yet; Enter does nothing.
                CutSceneWorld.Frames(20);
                // At 20 frames the skip button is still hidden, so this Return press must leave
                // the scene running.
                PressEnter();
                Assert.True(_cutScene.gameObject.activeSelf);
                Assert.True(LevelHeld);

                // 5 s, while Eli speaks: the skip button ends the scene and the level goes on.
                CutSceneWorld.Frames(28);
                // By now 20 + 2 from the first PressEnter + 28 = 50 frames have run, which is the
                // 5 s mark, with the skip button shown.
                PressEnter();
                Assert.False(_cutScene.gameObject.activeSelf);
                Assert.Equal(new[] { true, false }, _events);
                Assert.False(LevelHeld);
                // Skipping restores the camera follow, just as the scene's normal end does.
                Assert.True(_mainCamera.GetComponent<CameraSmoothFollow>().enabled);
            }
            finally
            {
                MivezoCutScene.OnPlayCutSceneEvent -= OnPlayCutScene;
            }
        }
    }
}
