using UnityEngine;
using System.Collections.Generic;
using Mivezo.Configuration;
using Mivezo.Multiplayer.Utils;
using Mivezo.Domain.App.Settings;
using Mivezo.Multiplayer.Lobby.Match;
using Mivezo.UI.Multiplayer;
using Mivezo.Multiplayer.Player;

namespace Mivezo.Multiplayer
{
    /// <summary>
    /// Server-side counterpart of NetworkManager. It caches the same network prefabs and names its
    /// player "Server". It connects through the NetworkConnector and creates a room passing
    /// "Server" once it reaches the master server. Its room callbacks mostly log. Only OnJoinedRoom
    /// acts, loading the "MP" scene when "QM" is set. It publishes no player profile, shows no
    /// popup, and stays in the room when players leave. Like NetworkManager, it survives scene
    /// loads only into the scenes in MPLevels.
    /// </summary>
    public class ServerManager : PhotonSingleton<ServerManager>
    {
		private readonly List<string> MPLevels = new List<string>{"Lobby","ScorchedSparksMultiplayer"};

        [SerializeField]
        private NetworkConnector _connector;
        protected override void OnCreate()
        {
			DontDestroyOnLoad(this.gameObject);
			ConfigPhotonPrefabs();
			PhotonNetwork.playerName = "Server";
        }

        private void Start()
        {
            _connector.Connect();
        }
        /// <summary>
        /// Builds the same prefab cache as NetworkManager, so both sides resolve
        /// PhotonNetwork.Instantiate names, such as "Player" and each slugName, to the same
        /// prefabs.
        /// </summary>
        private void ConfigPhotonPrefabs()
        {
            //Prefabs for the network instantiate, the key must be the prefab name
            var prefabsToCache = new Dictionary<string, GameObject>();
            //Player Prefab
            prefabsToCache.Add(NetworkPlayerRoot.PrefabName, Resources.Load<GameObject>($"Prefabs/Multiplayer/Player/{NetworkPlayerRoot.PrefabName}"));
            //Slugs Prefabs
            var slugConfigs = GameConfiguration.Instance.SlugConfigManager.GetSlugConfigs();
            foreach (var slugConfig in slugConfigs)
            {
				var key = slugConfig.slugName;
                prefabsToCache[key] = Resources.Load<GameObject>(slugConfig.gameNetworkPrefab);
            }
            PhotonNetwork.UsePrefabCache = true;
            PhotonNetwork.PrefabCache = prefabsToCache;
            NetworkingPeer.UsePrefabCache = true;
            NetworkingPeer.PrefabCache = prefabsToCache;
        }

		
		public override void OnJoinedRoom()
        {
			// If "QM" is not set, the server stays in the current scene after joining.
			if(PhotonNetwork.room.customProperties.ContainsKey("QM")){
				PhotonNetwork.LoadLevel((string)PhotonNetwork.room.customProperties["MP"]);
			}

		}

		public override void OnLeftRoom()
        {
			base.OnLeftRoom();
			Debug.Log("NetworkManager::OnLeftRoom ");
		}

		public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
			base.OnMasterClientSwitched(newMasterClient);
			Debug.Log("NetworkManager::OnMasterClientSwitched " + (newMasterClient.ID));
		}

        public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
			base.OnPhotonPlayerConnected(newPlayer);
			// Reaching maxPlayers is only logged here. No popup or other action follows on the
			// server.
			if(PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers)
			{
				Debug.Log("NetworkManager OnPhotonPlayerConnected roomName: " + PhotonNetwork.room.name + " Ready for Game " );
			}
		}

		public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
			base.OnPhotonPlayerDisconnected(otherPlayer);
			Debug.Log("NetworkManager OnPhotonPlayerDisconnected otherPlayer " + (otherPlayer.ID.ToString()));
		}

		//Load levels
		void OnLevelWasLoaded(int level) {
			// Destroyed at once when the newly active scene is not "Lobby" or
			// "ScorchedSparksMultiplayer".
			if(!MPLevels.Contains(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)){
				DestroyImmediate(this.gameObject);
			}
		}
        #region Lobby Server
        public override void OnConnectedToMaster()
        {
			// Each connection to the master server calls CreateRoom with "Server".
			ServerOptions.CreateRoom("Server");
        }
		#endregion
		private void OnApplicationQuit()
        {
			// Quitting disconnects PhotonNetwork so the server leaves the session when the
			// application closes.
			PhotonNetwork.Disconnect();
		}
    }
}
