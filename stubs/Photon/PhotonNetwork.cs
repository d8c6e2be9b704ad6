// Stand-in for Photon PUN's PhotonNetwork, played as an offline room on this machine: connecting, creating,
// listing and joining rooms succeed locally and are answered on the next frame, as a server's answers would be.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class ServerSettings
{
    public string AppID = "";
    public string ServerAddress = "127.0.0.1";
}

public static class NetworkingPeer
{
    public static bool UsePrefabCache = true;
    public static Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();
}

public static class PhotonNetwork
{
    public const string versionPUN = "1.62";

    private static readonly ServerSettings _settings = new ServerSettings();

    public static ServerSettings PhotonServerSettings
    {
        get { return _settings; }
    }

    public static string ServerAddress
    {
        get { return _settings.ServerAddress; }
    }

    public static string gameVersion { get; set; } = "";

    public static bool autoJoinLobby
    {
        get { return LocalServer.AutoJoinLobby; }
        set { LocalServer.AutoJoinLobby = value; }
    }

    public static bool automaticallySyncScene { get; set; }

    public static bool connected
    {
        get { return LocalServer.Connected; }
    }

    public static bool inRoom
    {
        get { return LocalServer.CurrentRoom != null; }
    }

    public static PhotonPlayer player
    {
        get { return LocalServer.Player; }
    }

    public static string playerName
    {
        get { return LocalServer.Player.name; }
        set { LocalServer.Player.name = value; }
    }

    public static Room room
    {
        get { return LocalServer.CurrentRoom; }
    }

    public static bool isMasterClient
    {
        get { return LocalServer.CurrentRoom != null && LocalServer.CurrentRoom._master == LocalServer.Player; }
    }

    public static PhotonPlayer masterClient
    {
        get { return LocalServer.CurrentRoom != null ? LocalServer.CurrentRoom._master : null; }
    }

    // The network's clock, which here is the frame loop's.
    public static double time
    {
        get { return Time.realtimeSinceStartup; }
    }

    public static bool UsePrefabCache
    {
        get { return NetworkingPeer.UsePrefabCache; }
        set { NetworkingPeer.UsePrefabCache = value; }
    }

    public static Dictionary<string, GameObject> PrefabCache
    {
        get { return NetworkingPeer.PrefabCache; }
        set { NetworkingPeer.PrefabCache = value; }
    }

    // The server is this machine.
    public static int GetPing()
    {
        return 0;
    }

    public static bool ConnectUsingSettings(string version)
    {
        gameVersion = version;
        return LocalServer.Connect();
    }

    public static void Disconnect()
    {
        LocalServer.Disconnect();
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return LocalServer.CreateRoom(roomName, roomOptions ?? new RoomOptions(), typedLobby);
    }

    public static bool JoinRoom(string roomName)
    {
        return LocalServer.JoinRoom(roomName);
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        return LocalServer.JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers);
    }

    public static bool LeaveRoom()
    {
        return LocalServer.LeaveRoom();
    }

    public static void SetPlayerCustomProperties(Hashtable customProperties)
    {
        LocalServer.Player.SetCustomProperties(customProperties);
    }

    public static void LoadLevel(string levelName)
    {
        // automaticallySyncScene is not read here; in PUN, when it is set, the master client's
        // LoadLevel also makes the other players in the room load the level.
        UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        if (LocalServer.CurrentRoom == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }
        return LocalServer.Instantiate(LocalServer.Player, prefabName, position, rotation, data);
    }

    public static void Destroy(PhotonView targetView)
    {
        // A null view is skipped silently, and any view is destroyed whoever owns it, whereas PUN
        // logs an error for a null view and refuses a view the local player may not destroy.
        if (targetView != null)
        {
            LocalServer.Destroy(targetView.gameObject);
        }
    }
}
