using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Scene.Daily;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.UI.MapMenu
{
    /// <summary>
    /// Shows the map from the app's model and, when a new daily mission is there, tells the player
    /// with its popup, once.
    /// </summary>
    public class MapMenuController : UIController<MapMenuView>
    {
        [SerializeField]
        private PopupNewDailyMissionController _newDailyMissionPopup;

        protected override void OnStart()
        {
            View.ApplyModel(MonoSingleton<AppController>.Instance.Model.Levels);

            if (_newDailyMissionPopup != null && DailySceneManager.IsNewDaily())
            {
                DailySceneManager.SetDailyShown();
                _newDailyMissionPopup.ShowPopUp();
            }
        }
    }
}
