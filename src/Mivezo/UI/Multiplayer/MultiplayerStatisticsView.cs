/*
 * Works out a level's coin and gem rewards and writes them as "+N" into two text meshes. A win
 * pays the level's configured reward times the shop multiplier, and a loss pays the configured
 * fail reward. When both amounts are positive, both texts pulse with a scale tween. The result
 * views call GetTotalRewards with the outcome. Tween start times come from acumulatedDelay, which
 * only OnApplyModel resets (when the model is a LevelItem). UpdateRewards and Tween each push it
 * later, so repeated calls keep delaying the pulses.
 */
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Utils;
using DG.Tweening;
using CytaVan.Utils.Configuration;
using CytaVan.Core.ReplayKit;
using Mivezo.UI;
using Mivezo.Configuration;
using Mivezo.Utils;
using Mivezo.Domain.Game.Scoring;

using Mivezo.App;
using Mivezo.PlayerDuels;

using Mivezo.Domain.App;
using UnityEngine.UI;
using Mivezo.Domain.Game.Missions;
using Mivezo.Domain.Game;
using Mivezo.Domain.App.Settings;
using System;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.UI.Wallet;

using UnityEngine;

namespace Mivezo.UI.Multiplayer
{
    public class MultiplayerStatisticsView : UIView
    {
		#region Constants

		public const float BonusGoldAnimationTime = 5f;

		#endregion

		#region Inspector

		[SerializeField]
		private float _starAnimationDuration = .35f;
		[SerializeField]
		private float _starAnimationScale = .5f;
		[SerializeField]
		private float _scoreAnimationScale = .35f;
		[SerializeField]
		private float _scoreAnimationDuration = .5f;

		[SerializeField] 
		private TextMesh _totalBonusGold;
		[SerializeField] 
		private TextMesh _totalBonusGems;

		/// <summary>
		/// Start delay in seconds for the next pulse; it only grows between resets.
		/// </summary>
		private float acumulatedDelay;

		
		
		#endregion

		#region Overrides

		protected override void OnApplyModel(object model)
		{
			base.OnApplyModel(model);

			var isHistory = model is LevelItem;
	
			if (isHistory)
			{
				// Example with default settings: 1.2 here, 1.6 after UpdateRewards, and 2.25 after
				// one Tween (1.6 + 0.5 × 1.3).
				this.acumulatedDelay = 1.2f;

				LevelItem levelItem = model as LevelItem;
			}
		}

		#endregion

		#region Private methods

        
        /// <summary>
        /// The int cast truncates, so 12.7 coins shows as "+12". A zero gem reward skips the pulse
        /// for both texts.
        /// </summary>
        private void UpdateRewards(float coins, float gem)
        {
			float gold = coins;
            _totalBonusGold.text = "+" + ((int)gold).ToString();

		
			float gems = gem;
			
            _totalBonusGems.text = "+" + ((int)gems).ToString();

            acumulatedDelay += 0.4f;
			if (gold > 0 && gems > 0)
			{
        
                	Tween(_totalBonusGold.transform, _totalBonusGems.transform);

			}
        }
        
        
        /// <summary>
        /// Both helpers also write their own text, so UpdateRewards overwrites each text with the
        /// same value.
        /// </summary>
        public void GetTotalRewards( LevelItem levelItem, bool won = true)
        {
            float coins = GetTotalCoinsRewards(levelItem, won);
            float gems = GetTotalGemsRewards(levelItem, won);
            UpdateRewards(coins, gems);
        }
        
        private float GetTotalCoinsRewards(LevelItem levelItem, bool won = true)
        {
            float gold = 0f;

            // Level properties are looked up by the level's scene name.
            LevelProperties levelProperties = CytaVan.Core.MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelProperties(levelItem.Scene.Name);

            if (won)
            {
                // Example: a base reward of 100 with a multiplier of 2 gives 200. The fail reward
                // below gets no multiplier.
                gold = levelProperties.realMainObjectiveGoldReward * MonoSingleton<AppController>.Instance.Model.ShopModel.AvailableMultiplier;
            }
            else {
                gold = levelProperties.realMainObjectiveFailGoldReward;
            }

            float gold1 = gold;

            _totalBonusGold.text = "+" + ((int)gold1).ToString();

            return gold1;
        }

        private float GetTotalGemsRewards(LevelItem levelItem, bool won = true)
        {
            float gems = 0f;
            LevelProperties levelProperties = CytaVan.Core.MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelProperties(levelItem.Scene.Name);
            if (won)
            {
                gems = levelProperties.realMainObjectiveGemsReward * MonoSingleton<AppController>.Instance.Model.ShopModel.AvailableMultiplier;
                
            }
            else
            {
                gems = levelProperties.realMainObjectiveFailGemsReward;
            }
            float gems1 = gems;

            _totalBonusGems.text = "+" + ((int)gems1).ToString();

            return gems1;
        }

        /// <summary>
        /// SetRelative makes the target the current scale plus _scoreAnimationScale. Two yoyo loops
        /// grow the text and shrink it back. SetUpdate(true) runs the tween on unscaled time, so it
        /// still plays while the game is paused by time scale.
        /// </summary>
        private void Tween(Transform t1, Transform t2)
        {
        

            t1.DOScale(_scoreAnimationScale, _scoreAnimationDuration).SetRelative().SetLoops(2, LoopType.Yoyo).SetDelay(acumulatedDelay).SetUpdate( true );
            t2.DOScale(_scoreAnimationScale, _scoreAnimationDuration).SetRelative().SetLoops(2, LoopType.Yoyo).SetDelay(acumulatedDelay).SetUpdate( true );
            // Pushes any later pulse back by 1.3 × the duration (0.65 s with defaults).
            acumulatedDelay += _scoreAnimationDuration * 1.3f;
        }


		/// <summary>
		/// Returns the grey star when the index is beyond the score count. A normal level gets a
		/// full star when the objective status is 1. An Echo level also needs the new-objective
		/// status for that index to be 1.
		/// </summary>
		private string GetStarSpriteName(int index, LevelItem item)
		{
			// no data about stars for this level
			if(index > item._scores.Count)
			{
				return "star_grey";
			}
			
			int obtainedObj = item.GetObjectiveStatus(index);
            int newObj = LevelItem.GetNewObjectiveStatus(index);
			
			bool isEcho = item.Type == LevelType.Echo;
			
			if(!isEcho )
			{
				return (obtainedObj == 1) ? "star" : "star_grey";
			}
			else  
			{

				return (obtainedObj  == 1 && newObj == 1 )  ? "star" : "star_grey";
			}
		}
		#endregion
    }
}
