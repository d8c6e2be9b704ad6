/*
 * Fills the inherited player panel for the local player on start, using the app model's current
 * mission setting rather than networked player data.
 */
using UnityEngine;
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.App;
using Mivezo.Utils;
using Mivezo.Multiplayer;
using Mivezo.UI.Utils;
using Mivezo.Multiplayer.Lobby.Match;

namespace Mivezo.UI.Multiplayer
{
	public class PlayerDataViewController : PlayerInfoView
	{
		[SerializeField]
		private tk2dSprite[] _stars;

		protected override void OnStart()
		{
			base.OnStart();
			this.OnApplyModel(CytaVan.Core.MonoSingleton<AppController>.Instance.Model.MissionSetting);
		}
	}
}
