/*
 * Routes the multiplayer availability popup's two buttons to scene loads, subscribing to the
 * view's events on enable and unsubscribing on disable.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.Core;
    using CytaVan.UI;
    using CytaVan.Utils;
    using Mivezo.Scene;
    using Mivezo.Scene.Game;
    using Mivezo.Scene.Multiplayer;
    using UnityEngine;

    public class PopupMultiplayerAvailabilityController : UIController<PopupMultiplayerAvailabilityView>
    {
        protected override void _OnEnable()
        {
            View.OnCampaignEvent += OnCampaignBtn;
            View.OnMultiplayerEvent += OnMultiplayer;
        }

        protected override void _OnDisable()
        {
            View.OnCampaignEvent -= OnCampaignBtn;
            View.OnMultiplayerEvent -= OnMultiplayer;
        }

        void OnCampaignBtn()
        {
            // A PlayerPrefsSystem key named after the tutorial scene type marks the tutorial as
            // done; without it the campaign button starts the tutorial instead of the map.
            if (PlayerPrefsSystem.HasKey(typeof(ShaneTutor_0_1).Name))
            {
                SceneLoader.LoadScene<MapSceneController>();
            } 
            else 
            {
                SceneLoader.LoadScene<ShaneTutor_0_1>();
            }
        }

        void OnMultiplayer()
        {
            var model = MonoSingleton<Mivezo.App.AppController>.Instance.Model;

            // The multiplayer mission is stored before the shop scene loads.
            model.MissionSetting.Mission = typeof(ScorchedSparksMultiplayer);

            SceneLoader.LoadScene<ShopSceneController>();
        }
    }
}
