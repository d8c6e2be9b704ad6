/*
 * Each time this controller is enabled, it fetches the current game level from the app controller
 * and applies it to its statistics view as the model.
 */
using CytaVan.Core;
using CytaVan.Domain.Multiplayer;
using CytaVan.Domain.Multiplayer.Packages;
using CytaVan.UI;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.UI;
using Mivezo.UI.Widgets;
using UnityEngine;

namespace Mivezo.UI.Multiplayer
{
	public class MultiplayerStatisticsController : UIController<MultiplayerStatisticsView>
	{

		#region CytaVan.UI.UIController implementation

		protected override void _OnEnable ()
		{


			View.ApplyModel(MonoSingleton<AppController>.Instance.GetCurrentGameLevel());
		}

		#endregion
	}
}
