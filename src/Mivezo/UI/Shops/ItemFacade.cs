/*
 * Base MonoBehaviour for a shop item that watches the mission and duel settings from the app model
 * and forwards a model to an optional dashboard controller. Awake fetches both settings before
 * calling the OnCreate hook; Unity runs Awake before OnEnable, so the settings are set when
 * OnEnable subscribes. Enabling subscribes and shows the dashboard view, and disabling
 * unsubscribes and hides it, so notifications arrive only while enabled. OnObjectChanged routes
 * each notification by its type to the matching virtual hook.
 */
using System;

namespace Mivezo.UI.Shops
{
    using CytaVan.Core;
    using CytaVan.Domain.Observer;
    using Mivezo.App;
    using Mivezo.Domain.App.Settings;
    using Mivezo.Domain.Shops;

    using UnityEngine;

    public abstract class ItemFacade : MonoBehaviour, IObserver
    {
        [SerializeField]
        private ItemDashboardController _dashboard = null;

        protected MissionSetting _missionSetting = null;
        
        protected DuelSetting _duelSetting = null;

        protected virtual void OnCreate()
        {
        }

        private void Awake()
        {
            this._missionSetting = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            this._duelSetting = MonoSingleton<AppController>.Instance.Model.DuelSetting;
            this.OnCreate();
        }

        protected virtual void OnMissionSettingChanged(MissionSetting settings)
        {
        }

        protected virtual void OnDuelSettingChanged(DuelSetting settings)
        {
        }

        public virtual void OnObjectChanged(object observable)
        {
            if (observable is MissionSetting)
            {
                this.OnMissionSettingChanged(observable as MissionSetting);

            }

            if (observable is DuelSetting)
            {
                this.OnDuelSettingChanged(observable as DuelSetting);
            }
        }

        protected virtual void OnApplyModel(object model)
        {
        }

        /// <summary>
        /// The dashboard gets the model first, then the subclass hook runs; with no dashboard
        /// assigned, only the hook runs.
        /// </summary>
        public void ApplyModel(object model)
        {
            if (this._dashboard != null)
            {
                this._dashboard.ApplyModel(model);
            }

            this.OnApplyModel(model);
        }

        protected virtual void OnEnable()
        {
            this._missionSetting.AddObserver(this);
            this._duelSetting.AddObserver(this);

            if (this._dashboard != null)
            {
                this._dashboard.View.gameObject.SetActive(true);
            }
        }

        protected virtual void OnDisable()
        {
            this._missionSetting.RemoveObserver(this);
            this._duelSetting.RemoveObserver(this);

            if (this._dashboard != null)
            {
                this._dashboard.View.gameObject.SetActive(false);
            }
        }
    }
}
