using CytaVan.Core;
using CytaVan.UI;
using Mivezo.Multiplayer.Utils;
using Mivezo.UI.Multiplayer;
using Mivezo.UI.Popup;

namespace Mivezo.Multiplayer
{
    /// <summary>
    /// Takes the player from his waiting room to a duel: any quick match, the room of a foe picked in the
    /// lobby, or a private game by its code. The waiting room is left first, and the match is sought once the
    /// client is back on the master server, where NetworkManager skips its own room while this runs.
    /// </summary>
    public class Matchmaking : PhotonSingleton<Matchmaking>
    {
        public const string PrivateGameNotFoundKey = "private_game_not_found";
        private const string PrivateRoomPrefix = "private_";

        private bool _isMatchmakingStarted;
        private MatchmakingType _type;
        private RoomInfo _room;
        private string _code;
        private string _waitingRoom;
        private PrivateGameCodeView _privateGameCode;

        public bool IsMatchmakingStarted
        {
            get { return _isMatchmakingStarted; }
        }

        /// <summary>
        /// The room of a private game: both players reach it by the same code.
        /// </summary>
        public static string GetPrivateRoomName(string code)
        {
            return PrivateRoomPrefix + code;
        }

        private void Start()
        {
            // The code keypad is a popup of the lobby; its start button starts a private game.
            _privateGameCode = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PrivateGameCodeView>();
            if (_privateGameCode != null)
            {
                _privateGameCode.OnStartPrivateGameEvent += StartPrivateGame;
            }
        }

        private void OnDestroy()
        {
            if (_privateGameCode != null)
            {
                _privateGameCode.OnStartPrivateGameEvent -= StartPrivateGame;
            }
        }

        public void StartMatchmaking(MatchmakingType type, RoomInfo room)
        {
            _type = type;
            _room = room;
            _isMatchmakingStarted = true;
            if (PhotonNetwork.inRoom)
            {
                _waitingRoom = PhotonNetwork.room.name;
                PhotonNetwork.LeaveRoom();
            }
            else if (PhotonNetwork.connected)
            {
                FindMatch();
            }
        }

        public void StartPrivateGame(string code)
        {
            _code = code;
            if (_privateGameCode != null && _privateGameCode.gameObject.activeSelf)
            {
                _privateGameCode.Close();
            }
            StartMatchmaking(MatchmakingType.Private, null);
        }

        public override void OnConnectedToMaster()
        {
            if (_isMatchmakingStarted)
            {
                FindMatch();
            }
        }

        private void FindMatch()
        {
            switch (_type)
            {
                case MatchmakingType.Random:
                    PhotonNetwork.JoinRandomRoom(ServerOptions.QuickMatchProperties(), ServerOptions.MaxPlayers);
                    break;
                case MatchmakingType.OneVsOne:
                    PhotonNetwork.JoinRoom(_room.Name);
                    break;
                case MatchmakingType.Private:
                    PhotonNetwork.JoinRoom(GetPrivateRoomName(_code));
                    break;
            }
        }

        public override void OnJoinedRoom()
        {
            _isMatchmakingStarted = false;
        }

        public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            // No quick match waits for a player: this one opens it.
            ServerOptions.CreateQuickMatchRoom();
        }

        public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
            if (_type == MatchmakingType.Private)
            {
                // No game under that code: this player opens it, and the friend joins it by the same code.
                ServerOptions.CreatePrivateRoom(GetPrivateRoomName(_code));
                ShowMessage(PrivateGameNotFoundKey);
            }
            else if (_waitingRoom != null)
            {
                // The foe's room is gone or full: the player waits in his own room again.
                _isMatchmakingStarted = false;
                ServerOptions.CreateRoom(_waitingRoom);
            }
        }

        private static void ShowMessage(string key)
        {
            PopupConfirmView popup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
            if (popup != null)
            {
                popup.Show(key, null);
            }
        }
    }
}
