/*
 * Shows the coin and gem reward totals for a level on two text labels. The view listens to a
 * static level-selection event while it is enabled and recomputes the totals for whichever level
 * item is picked. Outside the map scene nothing is picked, so it fills the labels at once from the
 * level currently being played.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene.Daily;
using Mivezo.UI.MapMenu;

namespace Mivezo.UI.Game
{
    public class RewardsController : UIController<RewardsView>
    {
    }

    public class RewardsView : UIView
    {
        [SerializeField]
        private TextMesh _coins;
        [SerializeField]
        private TextMesh _gems;

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable ties the static event's hold on this
        /// view to the view's active lifetime.
        /// </summary>
        private void OnEnable()
        {
            LevelItemController.OnSelectlevelItem += SelectLevelItem;

            // Passing null makes SelectLevelItem fall back to the level currently in play.
            if (Application.loadedLevelName != "MapScene")
            {
                SelectLevelItem(null);
            }
        }

        private void OnDisable()
        {
            LevelItemController.OnSelectlevelItem -= SelectLevelItem;
        }

        void SelectLevelItem(LevelItemController item)
        {
            LevelItem levelItem = item != null ? item.Model : MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
            LevelItem dailyLevelItem = MonoSingleton<AppController>.Instance.Model.GetLevelItem(DailySceneManager.GetDaily().Logic);
            LevelProperties levelProperties = MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelProperties(levelItem.Scene.Name);

            // Objective index 0 decides the reward set: once it has succeeded, the lower repeat
            // rewards are shown, otherwise the first-time rewards.
            if (levelItem.GetObjectiveStatus(0) == (int)LevelObjectiveStatus.Success)
            {
                // The three objective rewards are added before the int cast, so if the fields hold
                // fractions they combine first; 10.5 + 5.5 + 2 gives 18.
                _coins.text = ((int)(levelProperties.mainObjectiveRepeatRewardGold + levelProperties.firstObjectiveRepeatRewardGold + levelProperties.secondaryObjectiveRepeatRewardGold)).ToString();
                _gems.text = ((int)(levelProperties.mainObjectiveRepeatRewardGems + levelProperties.firstObjectiveRepeatRewardGems + levelProperties.secondaryObjectiveRepeatRewardGems)).ToString();
            }
            else
            {
                _coins.text = ((int)(levelProperties.mainObjectiveRewardGold + levelProperties.firstObjectiveRewardGold + levelProperties.secondaryObjectiveRewardGold)).ToString();
                _gems.text = ((int)(levelProperties.mainObjectiveRewardGems + levelProperties.firstObjectiveRewardGems + levelProperties.secondaryObjectiveRewardGems)).ToString();
            }
        }
    }
}
