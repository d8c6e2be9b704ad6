using System;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene;
using Mivezo.UI.Popup;

namespace Mivezo.UI.MapMenu
{
    /// <summary>
    /// A level on the map, found in the app's model by the name the map shows for it ("2.1"). The
    /// level picked last stays the selected one for the scenes after the map.
    /// </summary>
    public class LevelItemController : UIController<LevelItemView>
    {
        private static LevelItemController _selectedLevel;

        public static event Action<LevelItemController> OnSelectlevelItem;

        [UnityEngine.SerializeField]
        private string _levelName;

        private LevelItem _model;

        public static LevelItemController SelectedLevel
        {
            get { return _selectedLevel; }
        }

        public LevelItem Model
        {
            get { return _model; }
        }

        public static void SelectLevelItem(LevelItemController item)
        {
            _selectedLevel = item;
            if (OnSelectlevelItem != null)
            {
                OnSelectlevelItem(item);
            }
        }

        protected override void OnCreate()
        {
            _model = MonoSingleton<AppController>.Instance.Model.GetLevelItemByLevelName(_levelName);
        }

        protected override void OnStart()
        {
            View.ApplyModel(_model);
        }

        protected override void _OnEnable()
        {
            View.OnLevelClickEvent += OnLevelClick;
        }

        protected override void _OnDisable()
        {
            View.OnLevelClickEvent -= OnLevelClick;
        }

        /// <summary>
        /// The first click on a level selects it: its rewards are shown and the camera comes over
        /// it. A click on the level already selected, when it is open or completed, makes it the
        /// mission and goes on: to the offer for watching an ad when the level has one, else to the
        /// backpack to take gear for it. A locked level never goes on.
        /// </summary>
        private void OnLevelClick()
        {
            if (_model == null || _model.Scene == null)
            {
                return;
            }
            if (_selectedLevel != this)
            {
                SelectLevelItem(this);
                View.MoveCamera();
                return;
            }
            if (_model.Status == LevelStatus.Locked)
            {
                return;
            }
            MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission = _model.Scene;
            if (MonoSingleton<GameConfiguration>.Instance.OffersConfiguration.GetOffer(_model.Scene.Name) != null)
            {
                DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupOfferItemsForViewingAdsView>().Show();
                return;
            }
            SceneLoader.LoadScene<BackpackSceneController>();
        }
    }
}
