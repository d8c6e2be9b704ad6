/*
 * Adapts the enemy configuration strategy for bosses. The configuration level comes from the
 * player's highest slug level, or is fixed in one tutorial scene. Armor, blaster and slug list
 * come from that configuration rather than from the prefab, and the blaster prefab comes from the
 * general factory method instead of the enemy one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CytaVan.Core;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Units.Enemy;
using Mivezo.Domain.Game.UI;
using Mivezo.App;
using Mivezo.Scene.Game.KordAtTheCorral;
using Mivezo.UI.Game;
using Mivezo.Scene.Game;

namespace Mivezo.Game.Units.ConfigStrategy
{
    public class BossConfigStrategy : EnemyConfigStrategy
    {
        public BossConfigStrategy(BossController controller) : base(controller)
        {

        }

        /// <summary>
        /// Uses the resource config.
        /// </summary>
        /// <param name="model">Model.</param>
        protected override void UseResourceConfig(ref Humanoid model)
        {
            BossController controller = _controller as BossController;

            // Armor and blaster come from the level configuration, replacing any set from prefab
            // fields earlier in LoadConfiguration. The base call at the end then pushes MaxHealth
            // to the controller.
            ArmorLevels armor = _configurations.ArmorConfigManager.GetArmorParams(enemyConfig.ArmorType, enemyConfig.ArmorLevel);
            BlasterLevels blaster = _configurations.BlasterConfigManager.GetBlasterParams(enemyConfig.BlasterType, enemyConfig.BlasterLevel);
            model.SetArmor(armor);
            model.SetBlaster(blaster, enemyConfig.BlasterType);

            FoeLevels foeConfig = enemyConfig as FoeLevels;
            controller.SetSlugs(foeConfig.usedSlugs);

            base.UseResourceConfig(ref model);
        }

        /// <summary>
        /// Loads the configuration levels.
        /// </summary>
        protected override void LoadConfigurationLevels()
        {
            LevelItem gameLevel = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
            // In this tutorial scene the boss always uses the BossKord level 6 configuration,
            // whatever the controller's enemy type.
            if (gameLevel.Scene == typeof(ScorchedSparksTutorial_1_1) )
            {
                enemyConfig = _configurations.UnitConfigurationManager.GetFoeConfigurationLevel(EnemyType.BossKord, 6);
                return;
            }

            // Takes the highest level among Eli's slugs, starting from 0: levels 2, 5 and 3 give
            // 5, and an empty dictionary gives 0. Unlike the base version, the controller's own
            // level is not a floor and SetLevel is not called.
            int slugLevel = 0;

            IDictionary<SlugType, Slug> slugs = _gameController.Model.Eli.Slugs;
            foreach (var item in slugs)
            {
                if (slugLevel < item.Value.Level)
                {
                    slugLevel = item.Value.Level;
                }
            }

            enemyConfig = _configurations.UnitConfigurationManager.GetFoeConfigurationLevel(_controller.mEnemyType, slugLevel);
        }

        /// <summary>
        /// Gets the blaster.
        /// </summary>
        /// <returns>The blaster.</returns>
        /// <param name="type">Type.</param>
        protected override GameObject GetBlaster(BlasterType type)
        {
            return GameFactory.GetBlasterPrefab(type);
        }
    }
}
