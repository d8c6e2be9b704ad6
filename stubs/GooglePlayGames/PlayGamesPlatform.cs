// Stand-in for the Google Play Games plugin: the platform the game signs in to and reports to. Sign-in
// succeeds for the local player that PlayGamesHost names; answers come on the frame loop.
using System;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform _instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance
        {
            get { return _instance; }
        }

        public bool IsAuthenticated()
        {
            return PlayGamesHost._signedIn;
        }

        public void Authenticate(Action<bool> callback)
        {
            PluginCallbacks.Post(() =>
            {
                PlayGamesHost._signedIn = true;
                if (callback != null)
                {
                    callback(true);
                }
            });
        }

        public string GetUserId()
        {
            return PlayGamesHost._signedIn ? PlayGamesHost._local.id : string.Empty;
        }

        public string GetUserDisplayName()
        {
            return PlayGamesHost._signedIn ? PlayGamesHost._local.userName : string.Empty;
        }

        public string GetUserEmail()
        {
            return PlayGamesHost._signedIn ? PlayGamesHost._local.Email : string.Empty;
        }

        // No picture is known for the player.
        public string GetUserImageUrl()
        {
            return string.Empty;
        }

        // The token of the signed-in account that the email names; none for another email.
        public string GetGooglePlusToken(string email)
        {
            if (!PlayGamesHost._signedIn || email != PlayGamesHost._local.Email)
            {
                return string.Empty;
            }
            return PlayGamesHost.TokenOf(PlayGamesHost._local);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            PluginCallbacks.Post(() =>
            {
                bool done = PlayGamesHost._signedIn;
                if (done)
                {
                    double old;
                    PlayGamesHost._achievements.TryGetValue(achievementId, out old);
                    PlayGamesHost._achievements[achievementId] = Math.Max(old, progress);
                }
                if (callback != null)
                {
                    callback(done);
                }
            });
        }

        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            PluginCallbacks.Post(() =>
            {
                bool done = PlayGamesHost._signedIn;
                if (done)
                {
                    PlayGamesHost._scores.Add(new PlayGamesHost.Score(leaderboardId, score, PlayGamesHost._local.id));
                }
                if (callback != null)
                {
                    callback(done);
                }
            });
        }

        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            PluginCallbacks.Post(() =>
            {
                // Only the local player can be found here, unlike Google Play Games, which loads
                // other players' profiles by id too.
                IUserProfile[] found = PlayGamesHost.Players().Where(p => userIds.Contains(p.id)).ToArray();
                callback(found);
            });
        }

        // No data when the player is not signed in.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            PluginCallbacks.Post(() =>
            {
                LeaderboardScoreData data = null;
                if (PlayGamesHost._signedIn)
                {
                    // start, collection and timeSpan are ignored here, unlike Google Play Games,
                    // which honours them. The rows come only from the local player's reported
                    // scores, highest first.
                    data = new LeaderboardScoreData
                    {
                        Scores = PlayGamesHost._scores.Where(s => s.leaderboardID == leaderboardId)
                            .OrderByDescending(s => s.value).Take(rowCount).ToArray()
                    };
                }
                callback(data);
            });
        }

        public void GetPlayerStats(Action<CommonStatusCodes, PlayerStats> callback)
        {
            // This stub always answers Success with empty statistics, unlike Google Play Games,
            // which returns the player's recorded values.
            PluginCallbacks.Post(() => callback(CommonStatusCodes.Success, new PlayerStats { Valid = true }));
        }

        // The service's own screens are not shown here.
        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
        }
    }
}
