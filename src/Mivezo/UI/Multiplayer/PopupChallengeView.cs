/*
 * Challenge popup view that starts hidden and exposes its embedded player info panel. Its button
 * handlers raise OnAcceptEvent and OnCloseEvent. ConfigurePopUp shows the accept group to the
 * master client and the reject group to everyone else.
 */
using System;
using CytaVan.UI;
using Mivezo.UI.Multiplayer;
using UnityEngine;

namespace Mivezo.UI.Multiplayer
{
	public class PopupChallengeView : PopupView
	{
		[SerializeField]
		private PlayerInfoView _playerInfo;

		[SerializeField]
		private GameObject _acceptView;

		[SerializeField]
		private GameObject _rejectView;

		public event Action OnAcceptEvent;

		public event Action OnCloseEvent;

		public PlayerInfoView PlayerInfo
		{
			get
			{
				return _playerInfo;
			}
		}

		protected override void OnStart() {
			this.gameObject.SetActive(false);
		}

		private void OnBtnAcceptClick()
		{
			if (this.OnAcceptEvent != null)
				OnAcceptEvent();
		}

		private void OnBtnCloseClick()
		{
			if (this.OnCloseEvent != null)
				OnCloseEvent();
		}

		/// <summary>
		/// The two groups are shown as opposites. A group left unassigned is skipped.
		/// </summary>
		public void ConfigurePopUp(bool isMasterClient)
		{
			if (this._acceptView != null)
				this._acceptView.SetActive(isMasterClient);
			
			if (this._rejectView != null)
				this._rejectView.SetActive(!isMasterClient);
		}

		/// <summary>
		/// Raises the close event once and then drops every subscriber, so later clicks raise
		/// nothing until handlers are added again.
		/// </summary>
		public override void Close()
		{
			if (this.OnCloseEvent != null)
				this.OnCloseEvent();
			this.OnCloseEvent = null;
		}
	}
}
