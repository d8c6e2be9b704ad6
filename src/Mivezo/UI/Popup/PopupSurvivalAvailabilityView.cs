/*
 * View for the survival availability popup; each time it is enabled it shows the unavailable state
 * unless level QuietLawn_2_3 is completed. Its buttons only raise events, and close listeners fire
 * once and are then cleared.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.Core;
    using CytaVan.UI;
    using UnityEngine;

    public class PopupSurvivalAvailabilityView : CytaVan.UI.PopupView
    {
        [SerializeField]
        private GameObject _available;
        [SerializeField]
        private GameObject _unavailable;

        public event System.Action OnCloseEvent;
        public event System.Action OnCampaignEvent;
        public event System.Action OnSurvivalEvent;

        protected override void OnEnable()
        {
            base.OnEnable();

            // Unavailable is the default, so any level status other than Completed, including
            // merely Unlocked, keeps survival locked.
            _available.SetActive(false);
            _unavailable.SetActive(true);

            var model = MonoSingleton<Mivezo.App.AppController>.Instance.Model;
            var level = model.GetLevelItem(typeof(Mivezo.Scene.Game.QuietLawn_2_3));

            if(level.Status == Domain.Game.UI.LevelStatus.Completed)
            {
                _unavailable.SetActive(false);
                _available.SetActive(true);
            }
        }

        public void OnBtnCloseClick()
        {
            Close();
        }

        protected override void OnStart()
        {
            gameObject.SetActive(false);
        }

        public override void Close()
        {
            if (OnCloseEvent != null)
            {
                OnCloseEvent();
            }

            // Cleared after firing, so close listeners must be re-added for each opening.
            OnCloseEvent = null;

            gameObject.SetActive(false);
        }

        private void OnBtnSurvivalClick()
        {
            if (OnSurvivalEvent != null)
                OnSurvivalEvent();
        }

        private void OnBtnMapClick()
        {
            if (OnCampaignEvent != null)
                OnCampaignEvent();
        }
    }
}
