// Stand-in for Photon's LoadBalancing client (ExitGames.Client.Photon): a second client that only lists the
// rooms of a lobby. Offline: each call is answered on the next Service(), from the rooms open on this machine
// under the same app version; a change of those rooms is told as a list update.
using System;
using System.Collections.Generic;

public enum ClientState
{
    PeerCreated,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Disconnected
}

public class TypedLobby
{
    public string Name;
    public ExitGames.Client.Photon.LobbyType Type;

    public TypedLobby(string name, ExitGames.Client.Photon.LobbyType type)
    {
        Name = name;
        Type = type;
    }
}

namespace ExitGames.Client.Photon
{
    public enum LobbyType
    {
        Default,
        SqlLobby
    }

    public static class EventCode
    {
        public const byte GameList = 1;
        public const byte GameListUpdate = 2;
    }

    public class EventData
    {
        public byte Code;
    }
}

namespace ExitGames.Client.Photon.LoadBalancing
{
    public class LoadBalancingPeer
    {
        /// <summary>
        /// The body is empty in this stub, whereas the library's peer stops its background thread
        /// for incoming and outgoing traffic here.
        /// </summary>
        public void StopThread()
        {
        }
    }

    public class FakeLobbyPlayer
    {
        private readonly Queue<Action> _pending = new Queue<Action>();
        private readonly LoadBalancingPeer _peer = new LoadBalancingPeer();
        private readonly Dictionary<string, RoomInfo> _rooms = new Dictionary<string, RoomInfo>();
        private int _listedVersion = -1;

        public string AppId { get; set; }
        public string AppVersion { get; set; }
        public bool AutoJoinLobby { get; set; } = true;
        public string MasterServerAddress { get; set; }
        public string NickName { get; set; }
        public Action<ClientState> OnStateChangeAction { get; set; }
        public Action<EventData> OnEventAction { get; set; }
        public ClientState State { get; private set; } = ClientState.PeerCreated;

        public Dictionary<string, RoomInfo> RoomInfoList
        {
            get { return _rooms; }
        }

        public LoadBalancingPeer loadBalancingPeer
        {
            get { return _peer; }
        }

        public bool Connect()
        {
            // AppId and MasterServerAddress are never read in this stub, whereas the library's
            // client connects to the master server with them.
            SetState(ClientState.ConnectingToMasterserver);
            _pending.Enqueue(() =>
            {
                SetState(ClientState.ConnectedToMaster);
                if (AutoJoinLobby)
                {
                    OpJoinLobby(null);
                }
            });
            return true;
        }

        public void Disconnect()
        {
            _pending.Clear();
            SetState(ClientState.Disconnected);
        }

        public bool OpJoinLobby(TypedLobby lobby)
        {
            if (State != ClientState.ConnectedToMaster)
            {
                return false;
            }
            // The lobby argument is ignored in this stub, so every caller sees the same rooms,
            // whereas the library joins the named typed lobby and lists only its rooms.
            _pending.Enqueue(() =>
            {
                SetState(ClientState.JoinedLobby);
                ListRooms(EventCode.GameList);
            });
            return true;
        }

        private void ListRooms(byte code)
        {
            _listedVersion = LocalServer.LobbyVersion;
            _rooms.Clear();
            foreach (Room room in LocalServer.Rooms)
            {
                if (room.IsVisible && room._appVersion == AppVersion)
                {
                    _rooms[room.Name] = room.ToLobbyInfo();
                }
            }
            if (OnEventAction != null)
            {
                OnEventAction(new EventData { Code = code });
            }
        }

        // Delivers what has happened since the last call.
        public void Service()
        {
            int count = _pending.Count;
            for (int i = 0; i < count; i++)
            {
                _pending.Dequeue()();
            }
            if (State == ClientState.JoinedLobby && _listedVersion != LocalServer.LobbyVersion)
            {
                ListRooms(EventCode.GameListUpdate);
            }
        }

        private void SetState(ClientState state)
        {
            State = state;
            if (OnStateChangeAction != null)
            {
                OnStateChangeAction(state);
            }
        }
    }
}
