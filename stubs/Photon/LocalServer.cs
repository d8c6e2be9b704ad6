// Stand-in for the Photon server and PUN's client loop: the rooms open on this machine, the local player's
// requests answered on the next frame, RPCs, instantiation and the views' serialization to the other players.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

internal static class LocalServer
{
    internal const short GameIdAlreadyExists = 32766;
    internal const short GameFull = 32765;
    internal const short GameClosed = 32764;
    internal const short NoRandomMatchFound = 32760;
    internal const short GameDoesNotExist = 32758;

    internal static readonly List<Room> Rooms = new List<Room>();
    internal static readonly Dictionary<int, PhotonView> Views = new Dictionary<int, PhotonView>();
    internal static readonly Dictionary<PhotonPlayer, PhotonRemotePlayer> Remotes = new Dictionary<PhotonPlayer, PhotonRemotePlayer>();
    private static readonly Queue<Action> _pending = new Queue<Action>();
    private static readonly List<GameObject> _instantiated = new List<GameObject>();
    private static readonly Dictionary<PhotonPlayer, int> _lastViewId = new Dictionary<PhotonPlayer, int>();

    internal static PhotonPlayer Player = new PhotonPlayer(true, "");
    internal static bool Connected;
    internal static bool AutoJoinLobby = true;
    internal static Room CurrentRoom;
    // Raised on every change a lobby would be told of.
    internal static int LobbyVersion;

    static LocalServer()
    {
        Engine.LibraryUpdate += Update;
        Engine.LibraryReset += Reset;
    }

    internal static string AppVersion
    {
        get { return PhotonNetwork.gameVersion + "_" + PhotonNetwork.versionPUN; }
    }

    // The other players of the local player's room.
    internal static IEnumerable<PhotonRemotePlayer> Others
    {
        get
        {
            if (CurrentRoom == null)
            {
                return new PhotonRemotePlayer[0];
            }
            return CurrentRoom._players.Where(p => Remotes.ContainsKey(p)).Select(p => Remotes[p]).ToArray();
        }
    }

    private static void Reset()
    {
        Rooms.Clear();
        Views.Clear();
        Remotes.Clear();
        _pending.Clear();
        _instantiated.Clear();
        _lastViewId.Clear();
        Player = new PhotonPlayer(true, "");
        Connected = false;
        AutoJoinLobby = true;
        CurrentRoom = null;
        LobbyVersion++;
        PhotonNetwork.gameVersion = "";
        PhotonNetwork.automaticallySyncScene = false;
        NetworkingPeer.UsePrefabCache = true;
        NetworkingPeer.PrefabCache = new Dictionary<string, GameObject>();
    }

    private static void Update(float deltaTime, float unscaledDeltaTime)
    {
        int count = _pending.Count;
        for (int i = 0; i < count; i++)
        {
            _pending.Dequeue()();
        }
        SerializeViews();
    }

    // PUN's callbacks go by name to every behaviour of the scene.
    internal static void Callback(string name, object argument)
    {
        foreach (UnityEngine.MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            if (argument != null)
            {
                Engine.SendMessage(behaviour, name, argument);
            }
            else
            {
                Engine.Send(behaviour, name);
            }
        }
    }

    private static void Fail(string callback, short code, string message)
    {
        Callback(callback, new object[] { code, message });
    }

    private static void BackOnMaster()
    {
        Callback(AutoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster", null);
    }

    internal static Room FindRoom(string name)
    {
        return Rooms.Find(r => r.Name == name && r._appVersion == AppVersion);
    }

    internal static bool Connect()
    {
        if (Connected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'.");
            return false;
        }
        _pending.Enqueue(() =>
        {
            Connected = true;
            BackOnMaster();
        });
        return true;
    }

    internal static void Disconnect()
    {
        _pending.Enqueue(() =>
        {
            if (!Connected)
            {
                return;
            }
            if (CurrentRoom != null)
            {
                LeaveCurrentRoom();
                Callback("OnLeftRoom", null);
            }
            Connected = false;
            Callback("OnDisconnectedFromPhoton", null);
        });
    }

    private static bool ReadyForRoom(string operation)
    {
        if (!Connected || CurrentRoom != null)
        {
            Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations.");
            return false;
        }
        return true;
    }

    internal static bool CreateRoom(string name, RoomOptions options, TypedLobby lobby)
    {
        if (!ReadyForRoom("CreateRoom"))
        {
            return false;
        }
        string version = AppVersion;
        _pending.Enqueue(() =>
        {
            if (!string.IsNullOrEmpty(name) && FindRoom(name) != null)
            {
                Fail("OnPhotonCreateRoomFailed", GameIdAlreadyExists, "A game with the specified id already exist.");
                return;
            }
            // A room without a name is given one by the server.
            Room room = OpenRoom(string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name, options, version, Player);
            CurrentRoom = room;
            Callback("OnCreatedRoom", null);
            Callback("OnJoinedRoom", null);
        });
        return true;
    }

    internal static Room OpenRoom(string name, RoomOptions options, string version, PhotonPlayer creator)
    {
        Room room = new Room(name, options, version);
        room.Add(creator);
        Rooms.Add(room);
        LobbyVersion++;
        return room;
    }

    internal static bool JoinRoom(string name)
    {
        if (!ReadyForRoom("JoinRoom"))
        {
            return false;
        }
        _pending.Enqueue(() =>
        {
            Room room = FindRoom(name);
            if (room == null)
            {
                Fail("OnPhotonJoinRoomFailed", GameDoesNotExist, "Game does not exist");
            }
            else if (!room.IsOpen)
            {
                Fail("OnPhotonJoinRoomFailed", GameClosed, "Game closed");
            }
            else if (!room.HasSeat)
            {
                Fail("OnPhotonJoinRoomFailed", GameFull, "Game full");
            }
            else
            {
                Enter(room);
            }
        });
        return true;
    }

    internal static bool JoinRandomRoom(Hashtable expected, byte maxPlayers)
    {
        if (!ReadyForRoom("JoinRandomRoom"))
        {
            return false;
        }
        _pending.Enqueue(() =>
        {
            Room room = Rooms.Find(r => r._appVersion == AppVersion && r.IsOpen && r.IsVisible && r.HasSeat
                && (maxPlayers == 0 || r.maxPlayers == maxPlayers) && Matches(r.ToLobbyInfo(), expected));
            if (room == null)
            {
                Fail("OnPhotonRandomJoinFailed", NoRandomMatchFound, "No match found");
            }
            else
            {
                Enter(room);
            }
        });
        return true;
    }

    private static bool Matches(RoomInfo info, Hashtable expected)
    {
        if (expected == null)
        {
            return true;
        }
        foreach (KeyValuePair<object, object> pair in expected)
        {
            if (!info.CustomProperties.ContainsKey(pair.Key) || !Equals(info.CustomProperties[pair.Key], pair.Value))
            {
                return false;
            }
        }
        return true;
    }

    private static void Enter(Room room)
    {
        room.Add(Player);
        LobbyVersion++;
        CurrentRoom = room;
        Callback("OnJoinedRoom", null);
    }

    internal static bool LeaveRoom()
    {
        if (CurrentRoom == null)
        {
            Debug.LogWarning("PhotonNetwork.LeaveRoom() failed. The client is not in a room.");
            return false;
        }
        _pending.Enqueue(() =>
        {
            if (CurrentRoom == null)
            {
                return;
            }
            LeaveCurrentRoom();
            Callback("OnLeftRoom", null);
            BackOnMaster();
        });
        return true;
    }

    // The local player leaves: what the room instantiated is cleaned up here, and the room closes when empty.
    private static void LeaveCurrentRoom()
    {
        Room room = CurrentRoom;
        CurrentRoom = null;
        RemoveFromRoom(room, Player);
        Player.ID = -1;
        foreach (GameObject go in _instantiated.ToArray())
        {
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
            }
        }
        _instantiated.Clear();
    }

    internal static void RemoveFromRoom(Room room, PhotonPlayer player)
    {
        room._players.Remove(player);
        if (room._master == player)
        {
            room._master = room._players.FirstOrDefault();
        }
        if (room._players.Count == 0)
        {
            Rooms.Remove(room);
        }
        LobbyVersion++;
    }

    // Another player of the local player's room left: PUN removes what that player instantiated.
    internal static void OtherLeft(PhotonPlayer player)
    {
        Room room = CurrentRoom;
        bool wasMaster = room._master == player;
        RemoveFromRoom(room, player);
        foreach (GameObject go in _instantiated.ToArray())
        {
            PhotonView view = go != null ? go.GetComponent<PhotonView>() : null;
            if (view != null && view._owner == player)
            {
                _instantiated.Remove(go);
                UnityEngine.Object.Destroy(go);
            }
        }
        Callback("OnPhotonPlayerDisconnected", player);
        if (wasMaster && room._master != null)
        {
            Callback("OnMasterClientSwitched", room._master);
        }
    }

    internal static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        GameObject prefab = null;
        if (NetworkingPeer.UsePrefabCache && NetworkingPeer.PrefabCache != null)
        {
            NetworkingPeer.PrefabCache.TryGetValue(prefabName, out prefab);
        }
        if (prefab == null)
        {
            prefab = Resources.Load<GameObject>(prefabName);
            if (NetworkingPeer.UsePrefabCache && NetworkingPeer.PrefabCache != null && prefab != null)
            {
                NetworkingPeer.PrefabCache[prefabName] = prefab;
            }
        }
        if (prefab == null || prefab.GetComponent<PhotonView>() == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". The prefab must have a PhotonView component.");
            return null;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)prefab, position, rotation);
        PhotonView root = go.GetComponent<PhotonView>();
        foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
        {
            view._owner = owner;
            view.viewID = AllocateViewId(owner);
            view.instantiationData = data;
        }
        _instantiated.Add(go);
        // A prefab here is an inactive template; the instance starts active, with its views set up for Awake.
        if (!go.activeSelf)
        {
            go.SetActive(true);
        }
        PhotonMessageInfo info = new PhotonMessageInfo(owner, PhotonNetwork.time, root);
        foreach (UnityEngine.MonoBehaviour behaviour in go.GetComponents<UnityEngine.MonoBehaviour>())
        {
            Engine.Send(behaviour, "OnPhotonInstantiate", info);
        }
        if (owner == Player)
        {
            foreach (PhotonRemotePlayer other in Others)
            {
                other._instantiations.Add(new PhotonRemotePlayer.Instantiation(prefabName, root.viewID, data));
            }
        }
        return go;
    }

    private static int AllocateViewId(PhotonPlayer owner)
    {
        int last;
        _lastViewId.TryGetValue(owner, out last);
        _lastViewId[owner] = ++last;
        return owner.ID * 1000 + last;
    }

    internal static void Destroy(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // A GameObject without a PhotonView is destroyed here like any other, whereas PUN logs
        // that it has no PhotonView components and leaves it in place.
        PhotonView view = go.GetComponent<PhotonView>();
        if (view != null && !view.isMine && !PhotonNetwork.isMasterClient)
        {
            Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + view);
            return;
        }
        _instantiated.Remove(go);
        UnityEngine.Object.Destroy(go);
    }

    internal static void SendRpc(PhotonView view, string method, PhotonTargets target, object[] args)
    {
        if (CurrentRoom == null)
        {
            Debug.LogError("PhotonView with ID " + view.viewID + ": RPC \"" + method + "\" can't be sent. The client is not in a room.");
            return;
        }
        // Only PhotonTargets.All also runs the RPC locally here. Every other target, MasterClient
        // and the buffered ones included, goes to each other player of the room. PUN, by contrast,
        // also runs AllBuffered locally and sends MasterClient only to the master client.
        if (target == PhotonTargets.All)
        {
            ExecuteRpc(view, method, args, Player);
        }
        foreach (PhotonRemotePlayer other in Others)
        {
            other._rpcs.Add(new PhotonRemotePlayer.Rpc(view.viewID, method, args));
        }
    }

    // Calls the [PunRPC] method of that name on the view's behaviours; a last PhotonMessageInfo parameter gets the sender.
    internal static void ExecuteRpc(PhotonView view, string method, object[] args, PhotonPlayer sender)
    {
        PhotonMessageInfo info = new PhotonMessageInfo(sender, PhotonNetwork.time, view);
        bool found = false;
        foreach (UnityEngine.MonoBehaviour behaviour in view.GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (Type type = behaviour.GetType(); type != null && type != typeof(UnityEngine.MonoBehaviour); type = type.BaseType)
            {
                MethodInfo target = null;
                object[] call = null;
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method || !m.IsDefined(typeof(PunRPC), true))
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = m.GetParameters();
                    if (parameters.Length == args.Length)
                    {
                        target = m;
                        call = args;
                    }
                    else if (parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(PhotonMessageInfo))
                    {
                        target = m;
                        call = args.Concat(new object[] { info }).ToArray();
                    }
                }
                if (target != null)
                {
                    found = true;
                    try
                    {
                        target.Invoke(behaviour, call);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    catch (ArgumentException e)
                    {
                        Debug.LogException(e);
                    }
                    break;
                }
            }
        }
        if (!found)
        {
            Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + method + "\" marked with the [PunRPC](C#) property!");
        }
    }

    // Each frame the local player's views write their state for the other players of the room.
    private static void SerializeViews()
    {
        // PUN serializes at PhotonNetwork.sendRateOnSerialize, ten times a second by default,
        // whereas this stub runs it on every engine update.
        PhotonRemotePlayer[] others = Others.ToArray();
        if (others.Length == 0)
        {
            return;
        }
        foreach (PhotonView view in Views.Values.ToArray())
        {
            if (view == null || !view.isActiveAndEnabled || !view.isMine || view.ObservedComponents == null)
            {
                continue;
            }
            PhotonStream stream = new PhotonStream(true, null);
            PhotonMessageInfo info = new PhotonMessageInfo(Player, PhotonNetwork.time, view);
            foreach (Component component in view.ObservedComponents)
            {
                IPunObservable observable = component as IPunObservable;
                if (observable != null && component != null)
                {
                    observable.OnPhotonSerializeView(stream, info);
                }
            }
            if (stream.Count > 0)
            {
                foreach (PhotonRemotePlayer other in others)
                {
                    other._streams[view.viewID] = stream.ToArray();
                }
            }
        }
    }

    internal static void ReceiveStream(PhotonPlayer sender, PhotonView view, object[] values)
    {
        PhotonStream stream = new PhotonStream(false, values);
        PhotonMessageInfo info = new PhotonMessageInfo(sender, PhotonNetwork.time, view);
        foreach (Component component in view.ObservedComponents)
        {
            IPunObservable observable = component as IPunObservable;
            if (observable != null && component != null)
            {
                try
                {
                    observable.OnPhotonSerializeView(stream, info);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
