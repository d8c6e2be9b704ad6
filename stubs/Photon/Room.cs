// Stand-in for Photon's players, rooms and room options (PUN and ExitGames.Client.Photon.Hashtable).
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    // Photon's Hashtable: a missing key reads as null.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }
            set { base[key] = value; }
        }
    }
}

public class PhotonPlayer
{
    private readonly Hashtable _customProperties = new Hashtable();

    internal PhotonPlayer(bool isLocal, string name)
    {
        this.isLocal = isLocal;
        this.name = name ?? "";
    }

    // The actor number in the room; -1 out of a room.
    public int ID { get; internal set; } = -1;

    public string name { get; set; }

    public bool isLocal { get; private set; }

    public Hashtable customProperties
    {
        get { return _customProperties; }
    }

    // Merges the given properties into the player's; a null value removes its key.
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null)
        {
            return;
        }
        foreach (KeyValuePair<object, object> pair in propertiesToSet)
        {
            if (pair.Value == null)
            {
                _customProperties.Remove(pair.Key);
            }
            else
            {
                _customProperties[pair.Key] = pair.Value;
            }
        }
    }

    public override string ToString()
    {
        return "#" + ID + " '" + name + "'";
    }
}

// A room as a lobby lists it: its properties are those the room shows to the lobby.
public class RoomInfo
{
    protected readonly Hashtable _customProperties = new Hashtable();
    protected string _name;
    internal byte _maxPlayers;

    internal RoomInfo(string name)
    {
        _name = name;
    }

    public string Name
    {
        get { return _name; }
    }

    public virtual int PlayerCount { get; internal set; }

    public int MaxPlayers
    {
        get { return _maxPlayers; }
    }

    public bool IsOpen { get; internal set; } = true;

    public bool IsVisible { get; internal set; } = true;

    public Hashtable CustomProperties
    {
        get { return _customProperties; }
    }
}

// The room the local player is in, as the server keeps it.
public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> _players = new List<PhotonPlayer>();
    internal PhotonPlayer _master;
    internal string[] _propertiesForLobby = new string[0];
    internal string _appVersion;
    internal int _nextActor = 1;

    internal Room(string name, RoomOptions options, string appVersion) : base(name)
    {
        _maxPlayers = options.MaxPlayers;
        IsOpen = options.IsOpen;
        IsVisible = options.IsVisible;
        if (options.CustomRoomProperties != null)
        {
            foreach (KeyValuePair<object, object> pair in options.CustomRoomProperties)
            {
                _customProperties[pair.Key] = pair.Value;
            }
        }
        _propertiesForLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
        _appVersion = appVersion;
    }

    public string name
    {
        get { return _name; }
    }

    public override int PlayerCount
    {
        get { return _players.Count; }
    }

    public int playerCount
    {
        get { return _players.Count; }
    }

    public byte maxPlayers
    {
        get { return _maxPlayers; }
    }

    public Hashtable customProperties
    {
        get { return _customProperties; }
    }

    // A free seat: 0 max players means no limit.
    internal bool HasSeat
    {
        get { return _maxPlayers == 0 || _players.Count < _maxPlayers; }
    }

    internal void Add(PhotonPlayer player)
    {
        player.ID = _nextActor++;
        _players.Add(player);
        if (_master == null)
        {
            _master = player;
        }
    }

    // What a lobby sees of the room: the properties listed for the lobby only.
    internal RoomInfo ToLobbyInfo()
    {
        RoomInfo info = new RoomInfo(_name);
        info.PlayerCount = _players.Count;
        info.IsOpen = IsOpen;
        info.IsVisible = IsVisible;
        info._maxPlayers = _maxPlayers;
        foreach (string key in _propertiesForLobby)
        {
            if (_customProperties.ContainsKey(key))
            {
                info.CustomProperties[key] = _customProperties[key];
            }
        }
        return info;
    }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsOpen = true;
    public bool IsVisible = true;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}
