/*
 * Keeps an enemy avatar panel in step with a Unit. OnApplyModel registers this controller as the
 * unit's observer, hands the unit to the view and fills the life bar with health over max health.
 * Later change notifications from Humanoid observables refresh that bar, and OnUpdateHP can be
 * called from outside to refresh it again.
 */
using UnityEngine;

namespace Mivezo.UI.Game
{
    using CytaVan.Core;
    using CytaVan.Domain.Observer;
    using CytaVan.UI;
    using CytaVan.Utils;
    using Photon;
    using Mivezo.App;
    using Mivezo.Configuration;
    using Mivezo.Domain.App.Settings;
    using Mivezo.Domain.Game.Settings;
    using Mivezo.Domain.Game.Shop.BlasterShop;
    using Mivezo.Domain.Game.Units;
    using Mivezo.Game.Objects.Bullets;
    using Mivezo.Game.Objects.Units.Slug;
    using Mivezo.Game.Units.Bosses;
    using Mivezo.UI.Popup;

    public class EnemyAvatarInfoController : UIController<EnemyAvatarInfoView>, IObserver
    {
        private Unit _model;

        [SerializeField]
        private ProgressBarController _lifeBar;

        public void OnApplyModel(Unit model)
        {
            // Stops observing the previous unit so that a replaced model no longer moves this bar.
            if (_model != null)
                _model.RemoveObserver(this);

            _model = model;
            _model.AddObserver(this);
            // Commits and notifies before the view is filled, so observers react to the unit's
            // current state.
            _model.CommitAndNotify();
            View.ApplyModel(_model);
            OnUpdateHP();
        }

        public void OnObjectChanged(object observable)
        {
            if (observable is Humanoid)
                OnUnitChanged(observable as Humanoid);
        }

        private void OnUnitChanged(Humanoid unit)
        {
            // Only Humanoid notifications reach this method, and the bar takes the ratio of the
            // notifying unit's health to its max health.
            _lifeBar.Progress = unit.Health / unit.MaxHealth;
        }

        public void OnUpdateHP()
        {
            // Before any model is applied the bar is left as it is.
            if(_model != null)
            {
                _lifeBar.Progress = _model.Health / _model.MaxHealth;
            }
        }

    }
}
