/*
 * Handles the tutorial check-out popup. The arena button finds the arena tutorial level among the
 * map menu's level items, selects it, stores it as the mission and opens the backpack scene. The
 * survival button opens the survival map. Handlers are attached on enable and detached on disable.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.Core;
    using CytaVan.UI;

    using Mivezo.App;
    using Mivezo.Domain.Game.UI;
    using Mivezo.Scene;
	using Mivezo.Scene.Game;
	using Mivezo.UI.MapMenu;

    using UnityEngine;

    public class PopupTutorialCheckOutController : UIController<PopupTutorialCheckOutView>
    {
        protected override void _OnEnable()
        {
            View.OnArenaEvent += OnBtnArenaClick;
            View.OnSurvivalEvent += OnSurvival;
        }

        protected override void _OnDisable()
        {
            View.OnArenaEvent -= OnBtnArenaClick;
            View.OnSurvivalEvent -= OnSurvival;
        }

        private void OnBtnArenaClick()
        {
            var arenaLevel = default(LevelItemController);

            MapMenuView mapMenuView = GameObject.FindObjectOfType<MapMenuView>();
            if (mapMenuView != null)
            {
                foreach (var level in mapMenuView.LevelItems)
                {
                    // Matched by scene name; the first match wins.
                    if (level.Model.Scene.Name == "ScorchedSparksTutorial_1_1")
                    {
                        arenaLevel = level;
                        break;
                    }
                }
            }


            // Without a map menu in the scene or a matching level, the click does nothing.
            if (arenaLevel != null)
            {
                LevelItemController.SelectLevelItem(arenaLevel);

                MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission = arenaLevel.Model.Scene;
                SceneLoader.LoadScene<BackpackSceneController>();
            }
        }

		void OnSurvival()
		{
			SceneLoader.LoadScene<SurvivalMapSceneController>();
		}
    }
}
