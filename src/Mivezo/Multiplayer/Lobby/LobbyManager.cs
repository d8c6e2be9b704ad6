/*
 * Keeps a second load-balancing client beside PhotonNetwork so this player can watch the room list
 * of a SQL lobby. Connect builds the client from PhotonNetwork's server address, AppID, game
 * version and player name. Update pumps it every frame. Once it reaches the master server, the
 * state callback joins the "MivezoLobby" SQL lobby. The room list and its updates then go to
 * updateRoomsListAction. On quit the client disconnects and its peer thread is stopped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;
using ExitGames.Client.Photon;

namespace Mivezo.Multiplayer.Lobby{
    public class LobbyManager : MonoBehaviour {
        public Action<Dictionary<string, RoomInfo>> updateRoomsListAction;

        public FakeLobbyPlayer fakeLobby;

        public byte Version = 1;
        public LobbyManager() {
        }

        public void Connect() {
			fakeLobby = new FakeLobbyPlayer();
			fakeLobby.OnStateChangeAction = OnStateChangeAction;
			fakeLobby.OnEventAction = OnEventAction;
			// The lobby is joined in OnStateChangeAction instead, so that it can be the typed SQL
			// lobby.
			fakeLobby.AutoJoinLobby = false;  //Don't automatically join lobby
			Debug.Log(PhotonNetwork.ServerAddress);
			fakeLobby.MasterServerAddress = PhotonNetwork.ServerAddress;
			fakeLobby.AppId = PhotonNetwork.PhotonServerSettings.AppID;
			// For example, a gameVersion of "1.0" gives an AppVersion of "1.0_1.62".
			fakeLobby.AppVersion = string.Format("{0}_{1}",PhotonNetwork.gameVersion,"1.62");
			fakeLobby.NickName = PhotonNetwork.player.name;
			fakeLobby.Connect();
		} 

		private void OnApplicationQuit()
		{
			//We need to stop the fake lobby loadbalacing thread
			if(fakeLobby != null){
				fakeLobby.Disconnect();
				var photonPeer = fakeLobby.loadBalancingPeer;
				photonPeer.StopThread();
			}
		}

		void Update()
		{
			if(fakeLobby != null)
			{
				// The client only sends and dispatches events and state changes while Service is
				// called, so without this no callbacks arrive.
				fakeLobby.Service();
			}
		}

		private void OnStateChangeAction(ClientState clientstate) 
		{
			Debug.Log("FakeLobbyPlayer::OnStateChangeAction clientstate= " + clientstate);
			if(clientstate == ClientState.ConnectedToMaster)
			{
				TypedLobby sqlLobby = new TypedLobby("MivezoLobby", LobbyType.SqlLobby);
				fakeLobby.OpJoinLobby(sqlLobby);
			}
		}

		private void OnEventAction(EventData eventData)
		{
			switch(eventData.Code)
			{
				// The first full list and each later update both pass on the whole RoomInfoList
				// dictionary, not only the changes.
				case EventCode.GameList:
				case EventCode.GameListUpdate:
					Debug.Log("LobbyManager GameListUpdate: " + fakeLobby.RoomInfoList.Count);
					if(fakeLobby != null && updateRoomsListAction != null)
					{
						updateRoomsListAction(fakeLobby.RoomInfoList);
					}
					break;
					
			}
		}
    }
}
