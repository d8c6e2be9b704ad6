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
    /// Client-side singleton that sets up the Photon session and reacts to room events. OnCreate
    /// caches the network prefabs and publishes the local PlayerData JSON as the player property
    /// "PD". Start connects and fetches the challenge popup. Reaching the master server starts
    /// LobbyManager and creates a room, unless matchmaking has already started. When the room
    /// fills, the joining player's "PD" fills the popup. Any player who leaves makes this client
    /// leave too. The object survives scene loads only into the scenes in MPLevels.
    /// </summary>
    public class NetworkManager : PhotonSingleton<NetworkManager>
    {
        /// <summary>
        /// The profile is built on first access, which happens in OnCreate, and is then cached.
        /// Later changes to the mission slugs are not picked up.
        /// </summary>
        public static PlayerData LocalPlayerData
        {
            get
            {
                if(_localPlayerData == null)
                {
                    _localPlayerData = CreateLocalPlayerData();
                }
                return _localPlayerData;
            }
        }
        private static PlayerData _localPlayerData;
		/// <summary>
		/// Scene names in which this object survives a level load. Any other scene destroys it.
		/// </summary>
		private readonly List<string> MPLevels = new List<string>{"Lobby","ScorchedSparksMultiplayer"};

        [SerializeField]
        private NetworkConnector _connector;
        [SerializeField]
        private Mivezo.Multiplayer.Lobby.LobbyManager lobbyManager;
        private PopupChallengeView _popupConfirm;

        protected override void OnCreate()
        {
            DontDestroyOnLoad(gameObject);
			ConfigPhotonPrefabs();
			PhotonNetwork.playerName = LocalPlayerData.Name;

			// The hashtable goes to SetPlayerCustomProperties, so "PD" becomes a property of the
			// local player. OnPhotonPlayerConnected reads it back from the other player.
			ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
			roomProperties.Add("PD",LocalPlayerData.ToJson());
            PhotonNetwork.SetPlayerCustomProperties(roomProperties);
        }

        private void Start()
        {
			_connector.Connect();
            _popupConfirm = CytaVan.Core.DonDestroyMonoSingleton<CytaVan.UI.PopupManager>.Instance.GetRegisteredPopup<Mivezo.UI.Multiplayer.PopupChallengeView>();
        }
        /// <summary>
        /// The player prefab is added with Add, but slug prefabs use the indexer. A slug whose
        /// slugName repeats an earlier key, including "Player", replaces that entry.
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
            // PhotonNetwork and NetworkingPeer both get the same dictionary, so both look up
            // prefabs in one cache.
            PhotonNetwork.UsePrefabCache = true;
            PhotonNetwork.PrefabCache = prefabsToCache;
            NetworkingPeer.UsePrefabCache = true;
            NetworkingPeer.PrefabCache = prefabsToCache;
        }

        private static PlayerData CreateLocalPlayerData()
        {
            var playerData = new PlayerData();
			playerData.Name = GetPlayerName();
            playerData.Rank = 0;
            playerData.AvatarId = 0;
			var slugManager = CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.Model.MissionSetting;
            playerData.AttackSlug   = new PlayerDataSlug(slugManager.AttackSlug);
            // ControlSlug is filled from the mission setting's DefenceSlug.
            playerData.ControlSlug  = new PlayerDataSlug(slugManager.DefenceSlug);
            playerData.SpecialSlug  = new PlayerDataSlug(slugManager.SpecialSlug);
            return playerData;
        }

        public static string GetPlayerName(){
			string _playerName = string.Empty;

			_playerName = CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerAlias;
			
			if(string.IsNullOrEmpty(_playerName)){
				// Random.Range with integers excludes the upper bound, so the fallback runs from
				// "unknown1" to "unknown999".
				_playerName = "unknown" + UnityEngine.Random.Range(1, 1000).ToString(); 
			}

			return _playerName;
		}
		
		public override void OnJoinedRoom()
        {
			// Only the presence of "QM" is checked. The scene to load comes from the "MP" room
			// property, cast to string.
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
			// The popup only opens when this join fills the room. newPlayer is the one who just
			// joined, so the popup shows that player's "PD" profile, set up for either the master
			// or the non-master side.
			if(PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers)
			{
				Debug.Log("NetworkManager OnPhotonPlayerConnected roomName: " + PhotonNetwork.room.name + " Ready for Game " );
                var roomProperties = newPlayer.customProperties;
                var playerData = PlayerData.FromJson((string)roomProperties["PD"]);
                _popupConfirm.PlayerInfo.OnApplyModel(playerData);
                _popupConfirm.ConfigurePopUp(PhotonNetwork.isMasterClient);
                _popupConfirm.gameObject.SetActive(true);
			}
		}

		public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
			base.OnPhotonPlayerDisconnected(otherPlayer);
			Debug.Log("NetworkManager OnPhotonPlayerDisconnected otherPlayer " + (otherPlayer.ID.ToString()));

			// Any departure of another player makes this client leave the room too.
			PhotonNetwork.LeaveRoom();
		}

		//Load levels
		void OnLevelWasLoaded(int level) {
			if(!MPLevels.Contains(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)){
				DestroyImmediate(this.gameObject);
			}
		}
        #region Lobby Server
        public override void OnConnectedToMaster()
        {
            // Once matchmaking has started, reaching the master server does not restart the lobby
            // client or create another room.
            if (!Matchmaking.Instance.IsMatchmakingStarted)
            {
                lobbyManager.Connect();
                var playerIdentifier = GameServiceContext.Instance.PlayerIdentifier();
                Debug.Log(playerIdentifier);
                ServerOptions.CreateRoom(playerIdentifier);
            }
        }
		#endregion
		private void OnApplicationQuit()
        {
			PhotonNetwork.Disconnect();
		}
    }
}
