using System;
using CytaVan.Core;
using ExitGames.Client.Photon;
using Mivezo.App;
using Mivezo.Scene;

namespace Mivezo.Multiplayer
{
    /// <summary>
    /// The rooms a player opens for a duel. Each carries the owner's player data ("OD", his published "PD")
    /// and the map scene it plays ("MP"); a quick match is marked "QM". The lobby lists these three.
    /// </summary>
    public static class ServerOptions
    {
        public const string LobbyName = "MivezoLobby";
        public const byte MaxPlayers = 2;

        public const string OwnerDataKey = "OD";
        public const string MapKey = "MP";
        public const string QuickMatchKey = "QM";

        public static TypedLobby Lobby
        {
            get { return new TypedLobby(LobbyName, LobbyType.SqlLobby); }
        }

        /// <summary>
        /// The player's waiting room, listed in the lobby, where a foe picked in the lobby joins him.
        /// </summary>
        public static bool CreateRoom(string roomName)
        {
            return PhotonNetwork.CreateRoom(roomName, GetRoomOptions(true, false), Lobby);
        }

        /// <summary>
        /// A quick match of a server-given name; the players that join it go straight to the map.
        /// </summary>
        public static bool CreateQuickMatchRoom()
        {
            return PhotonNetwork.CreateRoom(null, GetRoomOptions(true, true), Lobby);
        }

        /// <summary>
        /// A private game: not listed, joined only by its name.
        /// </summary>
        public static bool CreatePrivateRoom(string roomName)
        {
            return PhotonNetwork.CreateRoom(roomName, GetRoomOptions(false, false), Lobby);
        }

        public static Hashtable QuickMatchProperties()
        {
            Hashtable properties = new Hashtable();
            properties[QuickMatchKey] = true;
            return properties;
        }

        private static RoomOptions GetRoomOptions(bool isVisible, bool quickMatch)
        {
            Hashtable properties = new Hashtable();
            properties[OwnerDataKey] = PhotonNetwork.player.customProperties["PD"];
            properties[MapKey] = GetMapSceneName();
            if (quickMatch)
            {
                properties[QuickMatchKey] = true;
            }

            RoomOptions options = new RoomOptions();
            options.MaxPlayers = MaxPlayers;
            options.IsVisible = isVisible;
            options.IsOpen = true;
            options.CustomRoomProperties = properties;
            options.CustomRoomPropertiesForLobby = new[] { OwnerDataKey, MapKey, QuickMatchKey };
            return options;
        }

        /// <summary>
        /// The scene of the mission set for the duel.
        /// </summary>
        private static string GetMapSceneName()
        {
            AppModel model = MonoSingleton<AppController>.Instance.Model;
            Type mission = model != null ? model.MissionSetting.Mission : null;
            return mission != null ? SceneLoader.GetSceneName(mission) : null;
        }
    }
}
