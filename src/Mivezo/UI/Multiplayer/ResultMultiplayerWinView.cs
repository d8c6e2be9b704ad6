/*
 * Win variant of the result view. When the game is flagged as won, enabling it shows the win
 * rewards and raises the duel rank by one. It then reports and redraws the rank and records the
 * win in analytics.
 */
using CytaVan.Core;
using CytaVan.Domain.Multiplayer;
using CytaVan.Domain.Multiplayer.Packages;
using CytaVan.Plugins;
using CytaVan.Social;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;
using Mivezo.UI.Game;
using UnityEngine;
using CytaVan.Domain;
using Mivezo.PlayerDuels;

namespace Mivezo.UI.Multiplayer
{
	public class ResultMultiplayerWinView : ResultMultiplayerView
	{

		#region Fields

		GameController _gameController;

		#endregion

		#region CytaVan.UI.UIView overrides

		protected override void OnEnable ()
		{
			base.OnEnable ();
			_btns.SetActiveObjects();

			if(_gameController == null)
			{
				_gameController = GameObject.FindObjectOfType<GameController>();
			}
			
			if(_gameController != null)
			{
				if(_gameController.Model.GameWon) 
				{
                    _statisticController.View.GetTotalRewards(MonoSingleton<AppController>.Instance.GetCurrentGameLevel(), true);
                    // Each enable with a won game raises the rank again.
                    MonoSingleton<AppController>.Instance.Model.DuelSetting.Rank++;
                    SetPlayerRank();
                    DonDestroyMonoSingleton<AnalyticsManager>.Instance.MultiplayerLevelWon(DonDestroyMonoSingleton<AnalyticsManager>.Instance.multiplayerWithBot);
				}
			}

			_btnNext.targetObject = this.gameObject;
		}

        /// <summary>
        /// Reports the rank to the leaderboard on every call. Because base OnEnable calls this too,
        /// the old rank is reported before the increment. Example: rank 10 becomes 11, and the
        /// texts read "10 +1" and "11". The rival text shows RivalRank - 1.
        /// </summary>
        public override void SetPlayerRank()
        {
            DonDestroyMonoSingleton<GameServiceContext>.Instance.ReportScore((long)MonoSingleton<AppController>.Instance.Model.DuelSetting.Rank, "YOUR_LEADERBOARD_ID");
            float curRank = MonoSingleton<AppController>.Instance.Model.DuelSetting.Rank;

            this.PlayerRank = curRank;

            _playerTextRank.text = (curRank - 1).ToString("####0") + " <color=#00FF8CFF>+1</color>";
            _playerCurRank.text = curRank.ToString("####0");
            _playerRivalCurRank.text = (RivalRank - 1).ToString("####0");
        }

		protected override void OnDisable ()
		{
			base.OnDisable ();
            _btns.SetDisableObjects();
		}
		#endregion
	}
}
