/*
 * Boss selection menu bound to the app's DuelSetting. On start it wires the view's play, back and
 * boss-choice events, registers as an observer of the setting and renders it. Any later change
 * notification for a DuelSetting re-renders the view, and releasing resources unregisters the
 * observer.
 */
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Domain.Observer;
using Mivezo.Domain.App.Settings;
using Mivezo.Scene;
using Mivezo.Game.Mission;
using Mivezo.Game.Units.Enemy.Buff;
using Mivezo.Domain.Configuration;
using Mivezo.Domain.Resources;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Helpers;
using Mivezo.UI.Game;
using UnityEngine.UI;
using Mivezo.Domain.Game.Rewards;
using Mivezo.Game.Boss;
using Mivezo.Domain.Configuration.Controller;

namespace Mivezo.UI.Menu
{
    public class ChoseBossMenuController : UIController<ChoseBossMenuView>, IObserver
    {
        private DuelSetting _model;

        protected override void OnCreate()
        {
            var appModel = MonoSingleton<AppController>.Instance.Model;
            // The model is fetched in OnCreate, so it already exists when OnStart subscribes to
            // it.
            _model = appModel.DuelSetting;
        }

        protected override void OnStart()
        {
            View.OnPlayEvent += OnPlay;
            View.OnBackEvent += OnBack;
            View.OnChoseBossEvent += OnChangeBoss;

            _model.AddObserver(this);

            View.ApplyModel(_model);
        }

        protected override void OnReleaseResource()
        {
            // Pairs with the AddObserver call in OnStart, so the setting stops notifying this
            // controller after release.
            _model.RemoveObserver(this);
        }

        public void OnObjectChanged(object observable)
        {
            // Notifications from other observable types are ignored.
            if (observable is DuelSetting)
            {
                OnDuelSettingChanged(observable as DuelSetting);
            }
        }

        private void OnDuelSettingChanged(DuelSetting duelSetting)
        {
            View.ApplyModel(duelSetting);
        }

        private void OnPlay()
        {
        }

        private void OnBack()
        {
            // Returns to the previously loaded scene.
            SceneLoader.LoadPrevScene(false);
        }

        private void OnChangeBoss(System.Type bossType)
        {
        }
    }
}
