/*
 * Tracks an objective about taking, and optionally using, a slug. At start it checks whether the
 * configured slug type is `None` or equals the attack, defence or special slug in the mission
 * settings; if not, it fails at once. If the type matches and no use is required, it completes at
 * once. If use is required, it counts Eli fire events for the matching type (any type when `None`)
 * while active, and completes when the count reaches `_countOfUse`. Once activated, it fails on a
 * later `OnUpdate` if it has been deactivated without completing.
 */
namespace Mivezo.Game.Mission
{
    using UnityEngine;

    using Mivezo.App;
    using Mivezo.Domain.App;
    using Mivezo.Configuration;
    using Mivezo.Game.Mission;
    using CytaVan.Core;
    using CytaVan.Domain.Observer;
    using Mivezo.Domain.App.Settings;

    internal class TakeSlugOnMission : ObjectiveTarget, IObserver
    {
        [SerializeField]
        private SlugType _slugType;

        [SerializeField]
        private bool _needToUse;

        [SerializeField]
        private int _countOfUse = 1;

        /// <summary>
        /// Matching shots counted so far; only shots fired while the objective is active are
        /// counted.
        /// </summary>
        private int _currentCountOfUse = 0;

        /// <summary>
        /// Set by `OnActivate` so that `OnUpdate` can tell "deactivated after running" apart from
        /// "never activated".
        /// </summary>
        private bool _activated = false;

        /// <summary>
        /// Without a statistics controller at enable time, no shots are ever counted.
        /// </summary>
        private void OnEnable()
        {
            if(MonoSingleton<MissionStatisticsController>.Instance != null)
            {
                MonoSingleton<MissionStatisticsController>.Instance.OnEliFireEvent += this.OnEliFire;
            }
        }

        private void OnDisable()
        {
            if (MonoSingleton<MissionStatisticsController>.Instance != null)
            {
                MonoSingleton<MissionStatisticsController>.Instance.OnEliFireEvent -= this.OnEliFire;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            var missionSetting = MonoSingleton<AppController>.Instance.Model.MissionSetting;

            if (this._slugType == SlugType.None 
                || missionSetting.AttackSlug.Type == this._slugType 
                || missionSetting.DefenceSlug.Type == this._slugType
                || missionSetting.SpecialSlug.Type == this._slugType)
            {
                if (!this._needToUse)
                {
                    this.Completed = true;
                }  
            }
            else
            {
                this.Completed = false;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            this._activated = true;
        }

        private void OnEliFire(SlugType slugType)
        {
            if (this.Model.IsActive)
            {
                if (this._slugType == SlugType.None || slugType == this._slugType)
                {
                    this._currentCountOfUse++;
                }

                // The check uses equality after each counted shot, so completion happens on
                // exactly the `_countOfUse`-th matching shot.
                if (this._currentCountOfUse == this._countOfUse)
                {
                    Completed = true;
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Completion also deactivates the objective, but after that the base `Update` no
            // longer calls `OnUpdate`, so this branch only catches deactivation from elsewhere.
            if(!this.Model.IsActive && this._activated)
            {
                this.Completed = false;
            }
        } 
    }
}
