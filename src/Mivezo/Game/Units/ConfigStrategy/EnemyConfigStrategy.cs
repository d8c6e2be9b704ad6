/*
 * Builds a Humanoid model for an enemy from configuration data and the controller's prefab fields,
 * then attaches a blaster prefab to the controller's shot point. LoadConfiguration drives the
 * sequence: it finds the GameController, picks the configuration level, optionally swaps the mesh
 * material, creates the model, applies armor and health, and finally spawns the gun. The virtual
 * steps let subclasses change how the level is chosen, which blaster prefab is used and what the
 * resource step applies.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CytaVan.Core;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Units.Enemy;
using Mivezo.UI.Game;

namespace Mivezo.Game.Units.ConfigStrategy
{
    /// <summary>
    /// Enemy config strategy.
    /// </summary>
    public class EnemyConfigStrategy : IUnitConfigStrategy<Humanoid>
    {
        protected EnemyController _controller;
        protected HumanoidLevels enemyConfig;
        protected GameController _gameController;

        /// <summary>
        /// Looked up from the singleton on every access rather than cached.
        /// </summary>
        protected GameConfiguration _configurations
        {
            get
            {
                return MonoSingleton<GameConfiguration>.Instance;
            }
        }

        public EnemyConfigStrategy(EnemyController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <param name="model">Model.</param>
        public void LoadConfiguration(ref Humanoid model)
        {
            // Stored for LoadConfigurationLevels and its overrides, which read the player's slugs
            // from it, so it must be found before they run. If it is missing, the method returns
            // early and the model passed in is left unchanged.
            _gameController = UnityEngine.Object.FindObjectOfType<GameController>();
            if (_gameController == null)
            {
                Debug.LogWarning("Failed to find GameController in EnemyConfigStrategy, can't load configurations!");
                return;
            }

            LoadConfigurationLevels();

            // Only the default-config path swaps the renderer material.
            if (_controller.UseDefaultConfig)
            {
                LoadAndSetMaterial(ref enemyConfig);
            }

            model = new Humanoid(enemyConfig);
            // Outside training, prefab armor and blaster are applied first, then either the
            // resource step (which overrides can use to replace them) or the prefab step. In
            // training, only the resource step runs.
            if (_gameController.LevelType != Domain.Game.UI.LevelType.Training)
            {
                SetArmorAndBlasterFromPrefab(ref model);
                if (_controller.UseDefaultConfig)
                {
                    UseResourceConfig(ref model);
                }
                else
                {
                    UsePrefabConfig(ref model);
                }

            }
            else
            {
                UseResourceConfig(ref model);
            }

            GameObject blaster = null;
            // The check uses the controller's blaster type, but the prefab is chosen by the
            // model's blaster type, which a subclass may have set from configuration. The gun is
            // parented to ShotPoint with zeroed local position and rotation so it sits exactly at
            // that point.
            if (_controller.BlasterType != BlasterType.None)
            {
                blaster = GetBlaster(model.Blaster.Type);
                GameObject gun = UnityEngine.Object.Instantiate(blaster, _controller.ShotPoint.position, Quaternion.identity) as GameObject;
                gun.transform.parent = _controller.ShotPoint;
                gun.transform.localPosition = Vector3.zero;
                gun.transform.localEulerAngles = Vector3.zero;
            }
        }

        /// <summary>
        /// Loads the configuration levels.
        /// </summary>
        protected virtual void LoadConfigurationLevels()
        {
            // Example with controller level 3 and adaptive config: slug levels 1 and 4 give 4, and
            // levels 1 and 2 give 3 because the controller level is the floor. An empty dictionary
            // or null slugs also give 3.
            int slugLevel = _controller.Level;
            if (_controller.UseAdaptiveConfig)
            {
                IDictionary<SlugType, Slug> slugs = _gameController.Model.Eli.Slugs;
                if (slugs != null)
                {
                    slugLevel = 0;
                    foreach (var item in slugs)
                    {
                        if (slugLevel < item.Value.Level)
                        {
                            slugLevel = item.Value.Level;
                        }
                    }
                    if (slugLevel < _controller.Level)
                    {
                        slugLevel = _controller.Level;
                    }
                }

            }
            // The chosen level is written back to the controller before its configuration is
            // fetched.
            _controller.SetLevel(slugLevel);

            enemyConfig = _configurations.UnitConfigurationManager.GetEnemiesConfigurationLevel(_controller.mEnemyType, slugLevel);
        }

        /// <summary>
        /// Gets the blaster.
        /// </summary>
        /// <returns>The blaster.</returns>
        /// <param name="type">Type.</param>
        protected virtual GameObject GetBlaster(BlasterType type)
        {
            return GameFactory.GetEnemyBlasterPrefab(type);
        }

        /// <summary>
        /// Uses the prefab configuration.
        /// </summary>
        /// <param name="model">Model.</param>
        protected virtual void UsePrefabConfig(ref Humanoid model)
        {
            // Here the controller is the source of MaxHealth, so nothing is pushed back to it.
            model.MaxHealth = _controller.MaxHealth;
            model.AddHealth(model.MaxHealth, true);
        }

        protected void SetArmorAndBlasterFromPrefab(ref Humanoid model)
        {
            ArmorLevels armor = _configurations.ArmorConfigManager.GetArmorParams(_controller.ArmorType, _controller.ArmorLevel);
            // An unknown armor type or level falls back to Default armor at level 0.
            if (armor == null)
            {
                armor = _configurations.ArmorConfigManager.GetArmorParams(ArmorType.Default, 0);   
            }
            model.SetArmor(armor);
            if (_controller.BlasterType != BlasterType.None)
            {
                BlasterLevels blaster = _configurations.BlasterConfigManager.GetBlasterParams(_controller.BlasterType, _controller.BlasterLevel);
                model.SetBlaster(blaster, _controller.BlasterType);
            }
        }

        /// <summary>
        /// Loads the and set material.
        /// </summary>
        /// <param name="enemyConfig">Enemy config.</param>
        private void LoadAndSetMaterial(ref HumanoidLevels enemyConfig)
        {
            // An empty path means no material change, and a path that loads nothing logs a warning
            // naming the enemy type. Only the first SkinnedMeshRenderer found under the
            // controller's object is changed.
            if (string.IsNullOrEmpty(enemyConfig.MaterialPath))
            {
                return;
            }
            Material mat = Resources.Load<Material>(enemyConfig.MaterialPath);
            if (mat == null)
            {
                Debug.LogWarning(string.Format("[Config: Failed to load material! check path in config {0}]",_controller.mEnemyType)); 
                return;
            }

            SkinnedMeshRenderer mesh = (_controller.GameObject.GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer);
            if (mesh != null)
            {
                mesh.material = mat;
            }
            else
            {
                Debug.LogWarning("[Config: Failed to find child with skinnedMesh!]"); 
            }
        }

        /// <summary>
        /// Uses the resource configuration.
        /// </summary>
        /// <param name="model">Model.</param>
        protected virtual void UseResourceConfig(ref Humanoid model)
        {
            // The base resource step only syncs the controller's MaxHealth with the value from the
            // configuration-built model.
            _controller.SetMaxHealth(model.MaxHealth);
        }
    }
}
