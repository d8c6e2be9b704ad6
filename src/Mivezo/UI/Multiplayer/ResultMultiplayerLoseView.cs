/*
 * Lose variant of the result view. When the game is flagged as failed, enabling it shows the fail
 * rewards and lowers the duel rank by one. It then redraws the rank texts and reports the loss to
 * analytics.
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

namespace Mivezo.UI.Multiplayer
{
    public class ResultMultiplayerLoseView : ResultMultiplayerView
	{
		#region Fields
		
		GameController _gameController;
		
		#endregion

		#region CytaVan.UI.UIView overrides

		protected override void OnEnable ()
		{
			base.OnEnable ();
			_btns.SetActiveObjects();

            if (_gameController == null)
            {
                _gameController = GameObject.FindObjectOfType<GameController>();
            }

            if (_gameController != null)
            {
                if (_gameController.Model.GameFailed)
                {
                    _statisticController.View.GetTotalRewards(MonoSingleton<AppController>.Instance.GetCurrentGameLevel(), false);
         	        // Each enable with a failed game lowers the rank again.
         	        MonoSingleton<AppController>.Instance.Model.DuelSetting.Rank--;
                    SetPlayerRank();

                    DonDestroyMonoSingleton<AnalyticsManager>.Instance.MultiplayerLevelLoose(DonDestroyMonoSingleton<AnalyticsManager>.Instance.multiplayerWithBot);
                }
                
            }

			_btnNext.targetObject = this.gameObject;
		}

        /// <summary>
        /// The base OnEnable also calls this override, before the decrement, so the texts are drawn
        /// twice per enable. Example: rank 11 becomes 10, and the texts read "11 -1" and "10". The
        /// rival text shows RivalRank + 1.
        /// </summary>
        public override void SetPlayerRank()
        {
            float curRank = MonoSingleton<AppController>.Instance.Model.DuelSetting.Rank;

            this.PlayerRank = curRank;

            _playerTextRank.text = (curRank + 1).ToString("####0") + " <color=#B1B1B1FF>-1</color>";
            _playerCurRank.text = curRank.ToString("####0");
            _playerRivalCurRank.text = (RivalRank + 1).ToString("####0");
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _btns.SetDisableObjects();
        }
        #endregion
    }
}
