/*
 * Counts shots fired by the mission's attack, defence and special slugs. Once a slug has fired
 * more than a fixed number of times, it writes a future restoration time into that slug's health
 * configuration and saves it. On Start the object destroys itself on ignored levels; otherwise it
 * builds one ObservedSlug per distinct slug type from the mission setting. Fire notifications come
 * from the statistics controller's event, subscribed in OnEnable, and pass through
 * OnEliFireHandler to CheckSlug. Counters in _usedSlugs are never reset while the object exists.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.Domain.Shops;
using Mivezo.Game.Mission;
using Mivezo.Scene.Game;
using Mivezo.Scene;
using Mivezo.Domain.Game.UI;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// Считает выстрелы слагов в миссии и после превышения лимита отправляет слага на восстановление.
    /// </summary>
    public class SlugStateObserver : MonoBehaviour
    {
        /// <summary>
        /// The limit must be exceeded, not reached: with 5, the sixth shot of a slug is the first
        /// to set a restoration time.
        /// </summary>
        private const int FIRE_COUNT_TO_TIRED = 5;

        /// <summary>
        /// Keyed by slug type, so a type listed in several mission slots is tracked once.
        /// </summary>
        private Dictionary<SlugType, ObservedSlug> _usedSlugs = new Dictionary<SlugType, ObservedSlug>();
        
        //Уровни (туториалы, магазин, превью), на которых скрипт не работает.
        private List<Type> _levelIgnoreList = new List<Type>()
        {
            typeof(ShaneTutor_0_1),
            typeof(ScorchedSparksTutorial_1_1),
            typeof(QuietLawn_2_1),
            typeof(QuietLawn_2_2),
            typeof(ShopSceneController),
            typeof(SlugPreview),
        };
        
        private RestoreHealthConfiguration healthRestoreManager
        {
            get
            {
                return MonoSingleton<GameConfiguration>.Instance.RestoreHealthConfigurationManager;
            }
        }
        
        void Start()
        {
            // OnEnable has already subscribed by now; destroying the object runs OnDisable, which
            // removes the handler.
            if (!IsObservableLevel())
            {
                Destroy(gameObject);
                return;
            }

            MissionSetting missionSetting = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            
            AddObservableSlug(missionSetting.AttackSlug);
            AddObservableSlug(missionSetting.DefenceSlug);
            AddObservableSlug(missionSetting.SpecialSlug);
        }

        void OnEnable()
        {
            MonoSingleton<MissionStatisticsController>.Instance.OnEliFireEvent += OnEliFireHandler;
        }

        void OnDisable()
        {
            // During teardown the controller singleton may already be gone, so it is only touched
            // while alive.
            if (MonoSingleton<MissionStatisticsController>.IsAlive)
            {
                MonoSingleton<MissionStatisticsController>.Instance.OnEliFireEvent -= OnEliFireHandler;
            }
        }

        /// <summary>
        /// Возвращает false для уровней из списка исключений.
        /// </summary>
        bool IsObservableLevel()
        {
            LevelItem level = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
            return !_levelIgnoreList.Contains(level.Scene);
        }

        void AddObservableSlug(SlugItem slugItem)
        {
            // Empty slots and repeated types are skipped; the first slot holding a type fixes the
            // level used for its config.
            if (slugItem == null || _usedSlugs.ContainsKey(slugItem.Type))
            {
                return;
            }
            ObservedSlug newSlug = new ObservedSlug(slugItem.Type, slugItem.Level);
            _usedSlugs.Add(slugItem.Type, newSlug);
        }

        void CheckSlug(SlugType type)
        {
            // Flopper shots are never counted.
            if (type == SlugType.Flopper)
                return;

            ObservedSlug slug;
            // Shots from types not taken from the mission setting are ignored.
            if (_usedSlugs.TryGetValue(type, out slug))
            {
                slug.firedCount++;
               
                // Every shot past the limit recomputes the time from now and saves again, so a
                // slug that keeps firing pushes its restoration later.
                if (slug.firedCount > FIRE_COUNT_TO_TIRED)
                {
                    AbstractHealthData configuration = healthRestoreManager.GetHealthConfiguration((Enum)slug.slugType);
                    
                    DateTime timeWhenObjectIsRestored = DateTime.UtcNow.AddMinutes(slug.slugConfig.restorationTimeInMinutes);
                    configuration.TimeWhenObjectIsRestored = timeWhenObjectIsRestored;
                    
                    healthRestoreManager.Save();
                }
            }
        }
        
        void OnEliFireHandler(SlugType type)
        {
            CheckSlug(type);
            
        }
        
        internal class ObservedSlug
        {
            public SlugType slugType;
            public int firedCount;
            public SlugLevels slugConfig;

            public ObservedSlug(SlugType type, int level)
            {
                this.slugType = type;

                this.firedCount = 0;
                // Resolved once from type and level; it supplies restorationTimeInMinutes for
                // CheckSlug.
                this.slugConfig = MonoSingleton<GameConfiguration>.Instance.SlugConfigManager.GetSlugParams(type, level);
            }
        }
    }
}
