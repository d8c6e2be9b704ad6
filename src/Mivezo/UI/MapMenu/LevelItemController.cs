using System;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene;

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
        /// A locked level does not start. An open or completed one becomes the selected level and
        /// the mission, and the player goes on to the backpack to take gear for it.
        /// </summary>
        private void OnLevelClick()
        {
            if (_model == null || _model.Status == LevelStatus.Locked || _model.Scene == null)
            {
                return;
            }
            SelectLevelItem(this);
            MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission = _model.Scene;
            SceneLoader.LoadScene<BackpackSceneController>();
        }
    }
}
