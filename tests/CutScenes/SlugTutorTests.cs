using CytaVan.Core;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.Scene.Game;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

namespace Tests.CutScenes
{
    /// <summary>
    /// Level 2-1's slug tutorial (CutScene_2_1_Tutor), as the level holds it: Eli, the bot to shoot,
    /// the HUD's first slug button with its reload mark, the pick hint and the fire hints.
    /// </summary>
    [Collection("Engine")]
    public class SlugTutorTests
    {
        private CutScene_2_1_Tutor _tutor;
        private SlugButtonView _button;
        private GameObject _reload;
        private GameObject _pickHint;
        private GameObject _fireHint;

        private void Level(bool levelCompleted)
        {
            CutSceneWorld.Start();
            AppController.Instance.Load();
            AppController.Instance.Model.MissionSetting.Mission = typeof(QuietLawn_2_1);
            if (levelCompleted)
            {
                AppController.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status = LevelStatus.Completed;
            }
            new GameObject("GameController").AddComponent<GameController>();
            CombatScene.Unit<EliController>("Eli", Vector3.zero, "AllyLayer", eli =>
            {
                eli.gameObject.tag = "Player";
                eli.gameObject.AddComponent<UnitPathFinder>();
            });
            Raider bot = CombatScene.Enemy("Bot", new Vector3(10f, 0f, 0f));

            _pickHint = new GameObject("SelectSlugHint");
            TutorHelpInput help = CutSceneWorld.Inactive<TutorHelpInput>("Help");
            help.touchHelp = new TutorHelpInput.TouchHelp
            {
                Helps = new[] { new TutorHelpInput.TouchHelp.helpCell { key = "selectslug", Object = _pickHint } }
            };
            help.appleTV_pultHelp = new TutorHelpInput.AppleTV_PultHelp { Helps = new TutorHelpInput.AppleTV_PultHelp.helpCell[0] };
            help.gameObject.SetActive(true);

            _button = new GameObject("SlugButton0").AddComponent<SlugButtonView>();
            _reload = new GameObject("SlugButton0_cd");
            _reload.SetActive(false);
            _fireHint = new GameObject("FireHint");
            _fireHint.SetActive(false);

            _tutor = CutSceneWorld.Inactive<CutScene_2_1_Tutor>("CutScene_2_1_Tutor");
            CutSceneWorld.Set(_tutor, "Help", help);
            CutSceneWorld.Set(_tutor, "_ButtonTemp0", _button);
            CutSceneWorld.Set(_tutor, "_ButtonTemp0_cd", _reload);
            CutSceneWorld.Set(_tutor, "targetBot", bot);
            _tutor.SlugFireHelp = new[] { _fireHint };
            _tutor.gameObject.SetActive(true);
        }

        // The button's item sends the press and the release to its view, as the HUD's button does.
        private void Press(string message)
        {
            _button.gameObject.SendMessage(message);
            CutSceneWorld.Frames(3);
        }

        [Fact]
        public void SlugTutor_AsksToPickASlug_ThenToFire_AndTakesOnlyThePressTheStepAsksFor()
        {
            Level(false);
            CutSceneWorld.Frames(3);
            Assert.True(_tutor.gameObject.activeSelf);
            Assert.True(_pickHint.activeSelf);
            Assert.False(_fireHint.activeSelf);

            // Letting go of a button not pressed changes nothing.
            Press("OnBtnUp");
            Assert.True(_pickHint.activeSelf);
            Assert.False(_fireHint.activeSelf);

            // The slug taken up: the fire hints replace the pick hint.
            Press("OnBtnDown");
            Assert.False(_pickHint.activeSelf);
            Assert.True(_fireHint.activeSelf);

            // Shot: back to picking, but not while the slug button reloads.
            _reload.SetActive(true);
            Press("OnBtnUp");
            Assert.False(_pickHint.activeSelf);
            Assert.False(_fireHint.activeSelf);
            _reload.SetActive(false);
            CutSceneWorld.Frames(3);
            Assert.True(_pickHint.activeSelf);
        }

        [Fact]
        public void SlugTutor_IsNotShown_OnceTheLevelIsCompleted()
        {
            Level(true);
            CutSceneWorld.Frames(5);
            Assert.False(_tutor.gameObject.activeSelf);
            Assert.False(_pickHint.activeSelf);
        }
    }
}
