/*
 * Routes the survival availability popup's buttons to scene loads, subscribing to the view's
 * events on enable and removing them on disable.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.Core;
    using CytaVan.UI;
    using CytaVan.Utils;
    using Mivezo.Scene;
    using Mivezo.Scene.Game;
    using UnityEngine;

    public class PopupSurvivalAvailabilityController : UIController<PopupSurvivalAvailabilityView>
    {
        protected override void _OnEnable()
        {
            View.OnCampaignEvent += OnCampaignBtn;
            View.OnSurvivalEvent += OnSurvival;
        }

        protected override void _OnDisable()
        {
            View.OnCampaignEvent -= OnCampaignBtn;
            View.OnSurvivalEvent -= OnSurvival;
        }

        void OnCampaignBtn()
        {
            // Campaign goes to the map once the tutorial's PlayerPrefsSystem key exists, and
            // otherwise into the tutorial scene.
            if (PlayerPrefsSystem.HasKey(typeof(ShaneTutor_0_1).Name))
            {
                SceneLoader.LoadScene<MapSceneController>();
            } 
            else 
            {
                SceneLoader.LoadScene<ShaneTutor_0_1>();
            }
        }

		void OnSurvival()
		{
			// Survival opens its own map scene.
			SceneLoader.LoadScene<SurvivalMapSceneController>();
        }
    }
}
