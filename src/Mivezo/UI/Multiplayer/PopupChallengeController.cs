/*
 * Connects the challenge popup's buttons to Photon room actions. Accept lets the master client
 * start the room's level once the room is full, and close leaves the room and hides the popup.
 * Handlers are added on enable and removed on disable.
 */
using Mivezo.UI;
using CytaVan.UI.Popup;
using UnityEngine;

namespace Mivezo.UI.Multiplayer
{
	public class PopupChallengeController : CytaVan.UI.UIController<PopupChallengeView>
	{
		protected override void _OnEnable()
		{
			this.View.OnAcceptEvent += this.OnAccept;
			this.View.OnCloseEvent += this.OnClose;
		}

		protected override void _OnDisable()
		{
			this.View.OnAcceptEvent -= this.OnAccept;
			this.View.OnCloseEvent -= this.OnClose;
		}

		private void OnAccept()
		{
			// Nothing happens unless the room is full and this client is master. The level name is
			// read from the room custom property "MP" and cast to string.
			if (PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers && PhotonNetwork.isMasterClient)
				PhotonNetwork.LoadLevel((string)PhotonNetwork.room.customProperties["MP"]);
		}

		private void OnReject()
		{
			bool result = PhotonNetwork.LeaveRoom();
			Debug.Log("OnReject " + result);
		}

		/// <summary>
		/// Closing counts as rejecting: the room is left before the popup object is deactivated.
		/// </summary>
		private void OnClose()
		{
			this.OnReject();
			this.gameObject.SetActive(false);
		}
	}
}
