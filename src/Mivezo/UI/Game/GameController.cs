using System;
using CytaVan.Core;
using CytaVan.Scene;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Domain.Shops;
using UnityEngine;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// The mission being played: it builds the mission's model, the player's humanoid (Eli) with the
    /// blaster, armour and slugs of the mission setting (those taken for an ad in their slots' place)
    /// and the blaster's own Flopper, and keeps the mission's state: played, showing a cut scene, won
    /// or failed.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        private const float ELI_HEALTH = 100f;
        private const float ELI_WALK_SPEED = 2f;
        private const float ELI_RUN_SPEED = 4.5f;

        private GameModel _model;
        private bool _isPlayCutScene;

        public event Action<bool> OnPlayCutSceneEvent;

        public GameModel Model
        {
            get
            {
                if (_model == null)
                {
                    _model = new GameModel(CreateEli());
                }
                return _model;
            }
        }

        /// <summary>
        /// How the current level is played; a story mission when no level is current.
        /// </summary>
        public LevelType LevelType
        {
            get
            {
                LevelItem level = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
                return level != null ? level.Type : LevelType.Action;
            }
        }

        public bool IsPlayCutScene
        {
            get { return _isPlayCutScene; }
        }

        /// <summary>
        /// True unless the scene being played is marked multiplayer by its [SceneName].
        /// </summary>
        public bool IsNotMultiplayer()
        {
            SceneController scene = FindObjectOfType<SceneController>();
            SceneNameAttribute sceneName = scene != null ? (SceneNameAttribute)Attribute.GetCustomAttribute(scene.GetType(), typeof(SceneNameAttribute)) : null;
            return sceneName == null || !sceneName.IsMultiplayer;
        }

        public void PlayCutScene(bool isPlaying)
        {
            _isPlayCutScene = isPlaying;
            Model.State = isPlaying ? GameState.CutScene : GameState.Play;
            if (OnPlayCutSceneEvent != null)
            {
                OnPlayCutSceneEvent(isPlaying);
            }
        }

        public void OnFinishGame(bool isWon)
        {
            Model.State = isWon ? GameState.Won : GameState.Failed;
        }

        /// <summary>
        /// A tutorial mission the player chose to skip counts as passed: it ends won.
        /// </summary>
        public void SkipMission()
        {
            OnFinishGame(true);
        }

        private Humanoid CreateEli()
        {
            HumanoidLevels config = new HumanoidLevels();
            config.Health = ELI_HEALTH;
            config.WalkSpeed = ELI_WALK_SPEED;
            config.RunSpeed = ELI_RUN_SPEED;
            Humanoid eli = new Humanoid(config);
            GameConfiguration configuration = MonoSingleton<GameConfiguration>.Instance;
            eli.SetBlaster(configuration.BlasterConfigManager.GetBlasterParams(BlasterType.Default, 0), BlasterType.Default);
            // The blaster's own slug, always carried.
            eli.AddSlug(new Slug(SlugType.Flopper, 0));

            AppModel appModel = MonoSingleton<AppController>.Instance.Model;
            if (appModel == null || appModel.MissionSetting == null)
            {
                return eli;
            }
            // An item taken for watching an ad takes its slot's place for the mission.
            MissionSetting setting = appModel.MissionSetting;
            BlasterItem blaster = setting.OfferedBlaster ?? setting.Blaster;
            if (blaster != null && blaster.Type != BlasterType.None)
            {
                eli.SetBlaster(configuration.BlasterConfigManager.GetBlasterParams(blaster.Type, blaster.Level), blaster.Type);
            }
            ArmorItem armor = setting.OfferedArmor ?? setting.Armor;
            if (armor != null && armor.Type != ArmorType.None)
            {
                eli.SetArmor(configuration.ArmorConfigManager.GetArmorParams(armor.Type, armor.Level));
            }
            foreach (SlugItem slug in new[] { setting.OfferedAttackSlug ?? setting.AttackSlug, setting.OfferedDefenceSlug ?? setting.DefenceSlug, setting.OfferedSpecialSlug ?? setting.SpecialSlug })
            {
                if (slug != null && slug.Type != SlugType.None)
                {
                    eli.AddSlug(new Slug(slug.Type, slug.Level));
                }
            }
            return eli;
        }
    }
}
