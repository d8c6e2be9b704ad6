/*
 * Draw variant of the result view. On enable it shows the default button set and caches the
 * GameController. If the game is flagged as failed, it shows the fail rewards without changing the
 * rank. Both button sets are hidden on disable.
 */
using CytaVan.Core;
using CytaVan.Domain.Multiplayer;
using CytaVan.Domain.Multiplayer.Packages;
using CytaVan.Social;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;
using Mivezo.UI.Game;
using UnityEngine;

namespace Mivezo.UI.Multiplayer
{
	public class ResultMultiplayerDrawView : ResultMultiplayerView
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
				if(_gameController.Model.GameFailed)
				{
					_statisticController.View.GetTotalRewards(MonoSingleton<AppController>.Instance.GetCurrentGameLevel(), false);
				}
			}

			// The Next button targets this view's own object.
			_btnNext.targetObject = this.gameObject;
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			_btns.SetDisableObjects();
		}
		#endregion
	}
}
