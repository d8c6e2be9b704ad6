// Stand-in for Photon PUN: the network behaviours and PhotonNetwork, played as an offline room on this
// machine: the server is this machine and nothing is sent anywhere.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }

    public class PunBehaviour : MonoBehaviour
    {
    }
}

public class ServerSettings
{
    public string AppID = "";
    public string ServerAddress = "127.0.0.1";
}

public class PhotonPlayer
{
    public string name { get; set; } = "";
}

public class RoomInfo
{
}

public static class PhotonNetwork
{
    private static readonly ServerSettings _settings = new ServerSettings();
    private static readonly PhotonPlayer _player = new PhotonPlayer();

    public static ServerSettings PhotonServerSettings
    {
        get { return _settings; }
    }

    public static string ServerAddress
    {
        get { return _settings.ServerAddress; }
    }

    public static string gameVersion { get; set; } = "";

    public static PhotonPlayer player
    {
        get { return _player; }
    }
}
