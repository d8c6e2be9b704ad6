// Stand-in for another player of Photon's server, moved only by the host or a test: it opens or joins a room on
// this machine, sends its RPCs, instantiations and stream data to the local objects, and keeps what the local
// player sent it.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class PhotonRemotePlayer
{
    public class Rpc
    {
        public Rpc(int viewID, string method, object[] parameters)
        {
            ViewID = viewID;
            Method = method;
            Parameters = parameters;
        }

        public int ViewID { get; private set; }
        public string Method { get; private set; }
        public object[] Parameters { get; private set; }
    }

    public class Instantiation
    {
        public Instantiation(string prefabName, int viewID, object[] data)
        {
            PrefabName = prefabName;
            ViewID = viewID;
            Data = data;
        }

        public string PrefabName { get; private set; }
        public int ViewID { get; private set; }
        public object[] Data { get; private set; }
    }

    internal readonly List<Rpc> _rpcs = new List<Rpc>();
    internal readonly List<Instantiation> _instantiations = new List<Instantiation>();
    internal readonly Dictionary<int, object[]> _streams = new Dictionary<int, object[]>();
    private Room _room;

    private PhotonRemotePlayer(string nickName, Hashtable properties)
    {
        Player = new PhotonPlayer(false, nickName);
        Player.SetCustomProperties(properties);
        LocalServer.Remotes[Player] = this;
    }

    public PhotonPlayer Player { get; private set; }

    // The RPCs the local player sent this player, in order.
    public IList<Rpc> ReceivedRpcs
    {
        get { return _rpcs; }
    }

    public IList<Instantiation> ReceivedInstantiations
    {
        get { return _instantiations; }
    }

    // The last state the local view wrote for this player, or null.
    public object[] ReceivedStream(PhotonView view)
    {
        object[] values;
        return _streams.TryGetValue(view.viewID, out values) ? values : null;
    }

    // Opens a room on this machine, of the local client's game version, where this player waits.
    public static PhotonRemotePlayer CreateRoom(string roomName, RoomOptions options, string nickName, Hashtable playerProperties)
    {
        if (LocalServer.FindRoom(roomName) != null)
        {
            return null;
        }
        PhotonRemotePlayer remote = new PhotonRemotePlayer(nickName, playerProperties);
        remote._room = LocalServer.OpenRoom(roomName, options ?? new RoomOptions(), LocalServer.AppVersion, remote.Player);
        return remote;
    }

    // Joins the room the local player is in: the local objects hear OnPhotonPlayerConnected. Null when the local
    // player is in no room, or the room is closed or full.
    public static PhotonRemotePlayer JoinRoom(string nickName, Hashtable playerProperties)
    {
        Room room = LocalServer.CurrentRoom;
        if (room == null || !room.IsOpen || !room.HasSeat)
        {
            return null;
        }
        PhotonRemotePlayer remote = new PhotonRemotePlayer(nickName, playerProperties);
        remote._room = room;
        room.Add(remote.Player);
        LocalServer.LobbyVersion++;
        LocalServer.Callback("OnPhotonPlayerConnected", remote.Player);
        return remote;
    }

    public void Leave()
    {
        if (_room == null)
        {
            return;
        }
        Room room = _room;
        _room = null;
        if (room == LocalServer.CurrentRoom)
        {
            LocalServer.OtherLeft(Player);
        }
        else
        {
            LocalServer.RemoveFromRoom(room, Player);
        }
    }

    // An RPC of this player reaches the local object of that view.
    public void RPC(PhotonView view, string methodName, params object[] parameters)
    {
        if (_room != null && _room == LocalServer.CurrentRoom && view != null)
        {
            LocalServer.ExecuteRpc(view, methodName, parameters ?? new object[0], Player);
        }
    }

    // This player's network instantiate, as the local player receives it.
    public GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        if (_room == null || _room != LocalServer.CurrentRoom)
        {
            return null;
        }
        return LocalServer.Instantiate(Player, prefabName, position, rotation, data);
    }

    // This player's stream data for one of its views, read by the view's observed components.
    public void Send(PhotonView view, params object[] values)
    {
        if (_room != null && _room == LocalServer.CurrentRoom && view != null)
        {
            LocalServer.ReceiveStream(Player, view, values);
        }
    }
}
