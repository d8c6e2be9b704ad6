using UnityEngine;

namespace Mivezo
{
    /// <summary>
    /// Connects the client to the game's Photon server with the project's settings.
    /// </summary>
    public class NetworkConnector : MonoBehaviour
    {
        [SerializeField]
        private string _gameVersion = "1";

        public void Connect()
        {
            if (PhotonNetwork.connected)
            {
                return;
            }
            // The managers open their rooms on OnConnectedToMaster, which comes only without the lobby.
            PhotonNetwork.autoJoinLobby = false;
            // The master's LoadLevel takes every player of the room to the map.
            PhotonNetwork.automaticallySyncScene = true;
            PhotonNetwork.ConnectUsingSettings(_gameVersion);
        }
    }
}
