/*
 * While enabled, listens to its survival map item view and stores the scene type it reports as the
 * mission in the shared MissionSetting, which is how a map choice reaches the rest of the app.
 */
using System;
using CytaVan.UI;
using Mivezo.App;

namespace Mivezo.UI.Survival {

	public class SurvivalMapItemController : UIController<SurvivalMapItemView> {

		#region UIController

		protected override void _OnEnable () {
			View.OnSurvivalSelectBtnClickEvent += OnPlaySurvivalBtnClick;
		}

		#endregion //UIController

		#region Callbacks

        void OnPlaySurvivalBtnClick(Type scene)
        {
            var model = AppController.Instance.Model;
            model.MissionSetting.Mission = scene;
        }

		#endregion Callbacks

	}
}
