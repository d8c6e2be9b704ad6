// Stand-in for the Google Play Games plugin: the host's part. The local player who signs in (this machine's
// user by default) is what the host or a test gives; the achievements and scores the game reports are kept
// in memory and can be read back.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public static class PlayGamesHost
    {
        internal sealed class Player : IUserProfile
        {
            public string id { get; set; }
            public string userName { get; set; }
            public string Email;

            public Texture2D image
            {
                get { return null; }
            }
        }

        internal sealed class Score : IScore
        {
            public Score(string leaderboardId, long value, string userId)
            {
                leaderboardID = leaderboardId;
                this.value = value;
                userID = userId;
            }

            public string leaderboardID { get; private set; }
            public long value { get; private set; }
            public string userID { get; private set; }
        }

        internal static Player _local;
        internal static readonly Dictionary<string, double> _achievements = new Dictionary<string, double>();
        internal static readonly List<Score> _scores = new List<Score>();
        internal static bool _signedIn;

        [ModuleInitializer]
        internal static void ForgetOnRestart()
        {
            Engine.LibraryReset += Reset;
            Reset();
        }

        public static void SetLocalPlayer(string id, string name, string email)
        {
            _local = new Player { id = id, userName = name, Email = email };
        }

        // Achievement id to the greatest progress reported (100 is unlocked).
        public static IReadOnlyDictionary<string, double> Achievements
        {
            get { return _achievements; }
        }

        public static IReadOnlyList<IScore> Scores
        {
            get { return _scores; }
        }

        internal static IEnumerable<Player> Players()
        {
            return new[] { _local };
        }

        internal static string TokenOf(Player player)
        {
            return "gpg-token-" + player.id;
        }

        internal static void Reset()
        {
            string user = Environment.UserName;
            SetLocalPlayer("local-" + user, user, user + "@localhost");
            _achievements.Clear();
            _scores.Clear();
            _signedIn = false;
        }
    }
}
