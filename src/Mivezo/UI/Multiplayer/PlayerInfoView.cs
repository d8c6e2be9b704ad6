/*
 * Base panel showing a player's name, rank and slug lineup. One overload fills it from a networked
 * PlayerData record, and the other fills it for the local player from a mission setting.
 */
using UnityEngine;
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.App;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Lobby.Match;
using CytaVan.Core.Lang;
using Mivezo.Domain.App.Settings;


namespace Mivezo.UI.Multiplayer
{
	public class PlayerInfoView : UIView
	{
		[SerializeField]
		protected TextMesh _playerName;

		[SerializeField]
		protected tk2dSprite _playerIcon;

		[SerializeField]
		protected TextMesh _playerRank;

		[SerializeField]
		protected Mivezo.UI.Multiplayer.Game.PlayerSlugsViewController _slugs;

		/// <summary>
		/// Every field comes from the given PlayerData. A null model throws on the first line.
		/// </summary>
		public void OnApplyModel(PlayerData model)
		{
			this._playerName.text = model.Name;
			this._playerRank.text = model.Rank.ToString();
			this._slugs.ApplyModel(model);
		}

		/// <summary>
		/// Local-player path: the name comes from NetworkManager and the rank is shown as "?". The
		/// slugs view takes the mission setting through its own ApplyModel overload.
		/// </summary>
		protected void OnApplyModel(MissionSetting model)
		{
			this._playerName.text = NetworkManager.GetPlayerName();
			this._playerRank.text = "?";
			this._slugs.ApplyModel(model);
		}
	}
}
