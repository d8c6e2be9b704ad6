/*
 * Connects the game-service interface to Google Play Games through PlayGamesPlatform.Instance. It
 * is a MonoBehaviour so that it can run coroutines for work spread over frames. Most public
 * methods hand a request to the platform and report the outcome later through the C# events
 * declared below, raised from inside the platform callbacks. A successful sign-in starts a
 * coroutine that polls for the account email and then raises OnTokenLoaded with a token fetched
 * for that email. Profile photos are cached in Application.persistentDataPath as "<playerId>.png"
 * with colons removed, and LoadPlayerData builds the same path so both flows point at one file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using TinyTeam.Debuger;
using IO = System.IO;

using CytaVan.Domain;
using CytaVan.Utils;

public class GooglePlayStrategy : MonoBehaviour, IGameService
{
    /// <summary>
    /// Every event below is checked for null before it is raised, so a result with no subscriber is
    /// dropped without error; none fire during the call that started the request, only from a later
    /// callback or coroutine step.
    /// </summary>
    public event System.Action OnPlayerAuthenticated;
    public event System.Action<String> OnPlayerFailedToAuthenticate;

    public event System.Action<String> OnLoadPlayerDataFailed;
    public event System.Action<List<GameServicePlayer>> OnPlayerDataLoaded;
    public event System.Action<List<GameServiceScore>> OnScoresForPlayerIdLoaded;
    public event System.Action<String> OnScoresForPlayerIdFailed;

    public event System.Action<String> OnProfilePhotoLoaded;
    public event System.Action<String> OnProfilePhotoFailed;
    public event System.Action<String> OnReportScoreFailed;
    public event System.Action<String> OnReportScoreFinished;
    public event System.Action<String> OnRetrieveScoresFailed;
    public event System.Action<List<GameServiceChallenge>> OnChallengesLoaded;
    public event System.Action<GameServiceChallenge> OnPlayerDidSelectChallenge;

    public event System.Action OnGiftResultSuccess;

    public event System.Action<List<GPGameRequest>> OnGameRequestAccepted;
    public event System.Action<List<GPGameRequest>> OnPendingGiftsDetected;


    public event System.Action<String> OnAchievmentUpdated;
    public event System.Action<String> OnAchievmentUpdateFailed;

    public event System.Action<GooglePlayConnectionResult> OnConnectionResultReceived;
    /// <summary>
    /// Carries the token string from GetGooglePlusToken, which may be empty; the log in
    /// WaitUserEmail reports only whether it was empty.
    /// </summary>
    public event System.Action<String> OnTokenLoaded; 

    /// <summary>
    /// Registration runs on every enable, so disabling and re-enabling the component registers the
    /// three debug console commands again; each handler returns a string as its command result.
    /// </summary>
    private void OnEnable()
    {
        TinyTeam.Debuger.Console.RegisterCommand("getEmail", this.CMDGetEmail, "Return current account email");
        TinyTeam.Debuger.Console.RegisterCommand("getGooglePlusToken", this.CMDGetGooglePlusToken, "Request g+ token");
        TinyTeam.Debuger.Console.RegisterCommand("getPlayerStats", this.CMDGetPlayerStats, "Request Player Stats");
    }

    /// <summary>
    /// Does nothing when the platform already reports an authenticated user, so in that case
    /// neither auth event fires and no token is fetched.
    /// </summary>
    public void AuthenticateLocalPlayer()
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            PlayGamesPlatform.Instance.Authenticate((bool state) =>
            {
                // On success the subscribers hear about authentication before the email and token
                // work starts, so OnPlayerAuthenticated always comes before OnTokenLoaded.
                if (state)
                {
                    Debug.Log("GooglePlayStrategy::AuthenticateLocalPlayer authenticate result: " + state);
                    if (OnPlayerAuthenticated != null)
                    {
                        OnPlayerAuthenticated();
                    }

                    // The returned value is discarded here; WaitUserEmail reads the email again
                    // each frame until it is non-empty.
                    PlayGamesPlatform.Instance.GetUserEmail();
                    StartCoroutine(WaitUserEmail());

                }
                else
                {
                    Debug.LogError("GooglePlayStrategy::AuthenticateLocalPlayer authenticate result: " + state);
                    if (OnPlayerFailedToAuthenticate != null)
                    {
                        OnPlayerFailedToAuthenticate("Error Occured. Something goes wrong");
                    }
                }
            } );
        }
    }

    IEnumerator WaitUserEmail()
    {
        bool wailtEmail = true;
        string eMail = String.Empty;

        // Polls once per frame with no timeout, so the token request below runs only after the
        // platform returns a non-empty email.
        while (wailtEmail)
        {
            eMail = PlayGamesPlatform.Instance.GetUserEmail();

            if (!string.IsNullOrEmpty(eMail))
            {
                wailtEmail = false;
            }
            yield return null;
        }

        // The token is requested synchronously on the frame the email became available.
        string tokenResult = PlayGamesPlatform.Instance.GetGooglePlusToken(eMail);
        Debug.Log("GooglePlayStrategy::WaitUserEmail token for g + account " + eMail + " is " + (string.IsNullOrEmpty(tokenResult) ? "empty" : "received"));

        if (OnTokenLoaded != null)
        {
            OnTokenLoaded(tokenResult);
        }
    }

    public bool IsPlayerAuthenticated()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    /// <summary>
    /// Only the Achievements state opens the achievements UI; every other state opens the
    /// leaderboard UI for leaderboardId.
    /// </summary>
    public void ShowGameCenterViewController(GameServiceViewControllerState viewState, GameServiceLeaderboardTimeScope timeScope, String leaderboardId)
    {
        if (viewState == GameServiceViewControllerState.Achievements)
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
        else
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
        }

    }

    public void ShowGameGifts()
    {
    }

    public void ConfigureChallengeBanners(bool showBannerForLocallyCompletedChallenge, bool showBannerForLocallyReceivedChallenge, bool showBannerForRemotelyCompletedChallenge)
    {
    }

    public void LoadChallengesList()
    {
    }

    /// <summary>
    /// Success and failure both get a message naming the score and leaderboard, e.g. 500 to "lb1"
    /// gives "Success Score 500 report to lb1".
    /// </summary>
    public void ReportScore(long score, String leaderboardId)
    {
        PlayGamesPlatform.Instance.ReportScore(score, leaderboardId, (bool state) =>
        {
            if (state)
            {
                if (OnReportScoreFinished != null)
                {
                    OnReportScoreFinished(String.Format("Success Score {0} report to {1}", score, leaderboardId));
                }
            }
            else
            {
                if (OnReportScoreFailed != null)
                {
                    OnReportScoreFailed(String.Format("Error Score {0} report to {1}", score, leaderboardId));
                }
            }
        } );
    }

    public void RetrieveFriends()
    {
    }

    public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload = "")
    {
        if (icon == null)
        {
            icon = new Texture2D(32, 32, TextureFormat.ARGB32, false);
        }
    }

    /// <summary>
    /// The platform resolves the given ids into profiles and the callback turns each into a
    /// GameServicePlayer.
    /// </summary>
    public void LoadPlayerData(string[] playerIdArray, Boolean loadProfileImages)
    {
        PlayGamesPlatform.Instance.LoadUsers(playerIdArray, new Action<IUserProfile[]>((IUserProfile[] playersData) =>
        {
            for (int i = 0; i < playersData.Length; i++)
            {
                IUserProfile profileData = playersData[i];
                // The list is created inside the loop, so OnPlayerDataLoaded fires once per player
                // with a one-element list; three ids that resolve give three events.
                List<GameServicePlayer> resList = new List<GameServicePlayer>();
                GameServicePlayer curPlayerData = new GameServicePlayer();
                curPlayerData.Alias = profileData.userName;
                curPlayerData.DisplayName = profileData.userName;
                curPlayerData.PlayerId = profileData.id;
                // Removing colons matches the file name used by DownloadAndSave, e.g. id "g:42"
                // maps to "g42.png" in the persistent data folder.
                curPlayerData.ProfilePhotoPath = IO.Path.Combine(Application.persistentDataPath,
                                                    String.Format("{0}.png", curPlayerData.PlayerId).Replace(":", String.Empty));

                // When the profile carries no image nothing is saved, but LoadPhoto is still
                // called with the path set above.
                if (profileData.image != null)
                {
                    curPlayerData.SavePhoto(profileData.image);
                }
                curPlayerData.LoadPhoto();

                resList.Add(curPlayerData);

                if (OnPlayerDataLoaded != null)
                {
                    OnPlayerDataLoaded(resList);
                }
            }
        } ));
    }

    public void RetrieveScoresForPlayerId(String playerId, String leaderboardId)
    {
        // Asks for the top 5 public all-time scores of the leaderboard.
        PlayGamesPlatform.Instance.LoadScores(  leaderboardId,
                                                LeaderboardStart.TopScores,
                                                5,
                                                LeaderboardCollection.Public,
                                                LeaderboardTimeSpan.AllTime,
                                                (LeaderboardScoreData scoreData) =>
        {
            // A null result counts as failure and raises OnScoresForPlayerIdFailed with a fixed
            // message; otherwise each IScore is wrapped in a GameServiceScore in the order
            // returned.
            if (scoreData != null)
            {
                IScore[] scores = scoreData.Scores;

                List<GameServiceScore> resComponentsList = new List<GameServiceScore>();

                for (int i = 0; i < scores.Length; i++)
                {
                    resComponentsList.Add(new GameServiceScore(scores[i]));
                }

                if (OnScoresForPlayerIdLoaded != null)
                {
                    OnScoresForPlayerIdLoaded(resComponentsList);
                }
            }
            else
            {
                if (OnScoresForPlayerIdFailed != null)
                {
                    OnScoresForPlayerIdFailed("Error. While Getting scores");
                }
            }
        } );

    }

    public String PlayerIdentifier()
    {
        return PlayGamesPlatform.Instance.GetUserId();
    }

    public String PlayerAlias()
    {
        return PlayGamesPlatform.Instance.GetUserDisplayName();
    }

    /// <summary>
    /// A progress of 100 reports the achievement as fully complete; the id is passed back on both
    /// success and failure so callers can match the result.
    /// </summary>
    public void ReportAchievment(String achievementId)
    {
        PlayGamesPlatform.Instance.ReportProgress(achievementId, 100.0f, (bool state) =>
        {
            if (state)
            {
                if (OnAchievmentUpdated != null)
                {
                    OnAchievmentUpdated(achievementId);
                }
            }
            else
            {
                if (OnAchievmentUpdateFailed != null)
                {
                    OnAchievmentUpdateFailed(achievementId);
                }
            }
        } );
    }

    //Player photo
    public void LoadProfilePhotoForLocalPlayer()
    {
        // The URL may be empty before the profile loads; the download then fails and
        // OnProfilePhotoFailed is raised.
        String photo_url = PlayGamesPlatform.Instance.GetUserImageUrl();
        // The user id names the cached file, so a photo already saved for this id is reused
        // without downloading.
        String userId = PlayGamesPlatform.Instance.GetUserId();
        Debug.Log(String.Format("GooglePlayStrategy::LoadProfilePhotoForLocalPlayer for userId {0} from {1}",
                                                    userId, photo_url));
        StartCoroutine(DownloadAndSave(photo_url, userId));
    }

    /// <summary>
    /// Console command result: an error text when not signed in, or the email when signed in.
    /// </summary>
    private object CMDGetEmail(string[] args)
    {
        String resStr = String.Empty;

        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            resStr = "Error. Need Authenticated before!";
        }
        else
        {
            resStr = PlayGamesPlatform.Instance.GetUserEmail();
        }


        // Covers a signed-in user whose email has not arrived yet, since the platform returns an
        // empty value until then.
        if (string.IsNullOrEmpty(resStr))
        {
            resStr = "Error. eMail Not Ready Yet";
        }

        return resStr;
    }

    /// <summary>
    /// Reads the email and token at once, without the per-frame wait WaitUserEmail uses; the token
    /// string itself is the command result.
    /// </summary>
    private object CMDGetGooglePlusToken(string[] args)
    {
        string eMail = PlayGamesPlatform.Instance.GetUserEmail();
        string tokenResult = PlayGamesPlatform.Instance.GetGooglePlusToken(eMail);
        Debug.Log("GooglePlayStrategy::AuthenticateLocalPlayer token for g + account " + eMail + " is " + (string.IsNullOrEmpty(tokenResult) ? "empty" : "received"));

        return tokenResult;
    }

    //http://android-developers.blogspot.co.il/2014/12/achieving-and-keeping-user-engagement.html
    private object CMDGetPlayerStats(string[] args)
    {
        Debug.Log("GooglePlayStrategy::CMDGetPlayerStats");

        // The stats arrive later in this callback, after the command has already returned.
        PlayGamesPlatform.Instance.GetPlayerStats( (statusCode, playerStats) =>
        {
            string resStr = String.Format("PlayerStats statusCode {0}", statusCode);

            // Only a Success status adds fields; each field is printed only when its Has check
            // passes, otherwise "***no info***" takes its place.
            if (statusCode == CommonStatusCodes.Success)
            {
                resStr += String.Format("Valid {0}\n", playerStats.Valid);

                if (playerStats.HasNumberOfPurchases() == true)
                {
                    resStr += String.Format("NumberOfPurchases {0}\n", playerStats.NumberOfPurchases);
                }
                else
                {
                    resStr += String.Format("NumberOfPurchases {0}\n", "***no info***");
                }

                if (playerStats.HasNumberOfSessions() == true)
                {
                    resStr += String.Format("NumberOfSessions {0}\n", playerStats.NumberOfSessions);
                }
                else
                {
                    resStr += String.Format("NumberOfSessions {0}\n", "***no info***");
                }

                if (playerStats.HasAvgSessonLength() == true)
                {
                    resStr += String.Format("AvgSessonLength {0}\n", playerStats.AvgSessonLength);
                }
                else
                {
                    resStr += String.Format("AvgSessonLength {0}\n", "***no info***");
                }

                if (playerStats.HasDaysSinceLastPlayed() == true)
                {
                    resStr += String.Format("DaysSinceLastPlayed {0}\n", playerStats.DaysSinceLastPlayed);
                }
                else
                {
                    resStr += String.Format("DaysSinceLastPlayed {0}\n", "***no info***");
                }

                if (playerStats.HasSessPercentile() == true)
                {
                    resStr += String.Format("SessPercentile {0}\n", playerStats.SessPercentile);
                }
                else
                {
                    resStr += String.Format("SessPercentile {0}\n", "***no info***");
                }

                if (playerStats.HasChurnProbability() == true)
                {
                    resStr += String.Format("ChurnProbability {0}\n", playerStats.ChurnProbability);
                }
                else
                {
                    resStr += String.Format("ChurnProbability {0}\n", "***no info***");
                }
            }
        } );

        // Returned at once to the console, since the stats request is still pending.
        return "Request Send";
    }

    /// <summary>
    /// Raises OnProfilePhotoLoaded with the full file path on success, either from cache or after
    /// download, and OnProfilePhotoFailed with the download error otherwise.
    /// </summary>
    private IEnumerator DownloadAndSave(string url, string playerId)
    {
        string imageFileName = String.Format("{0}.png", playerId).Replace(":", String.Empty);
        string folderToSave = Application.persistentDataPath;

        // A cached file ends the coroutine at once without network access, so a changed photo is
        // not fetched again while the old file exists.
        if (IOSystem.IsFileExist(folderToSave, imageFileName))
        {
            if (OnProfilePhotoLoaded != null)
            {
                OnProfilePhotoLoaded(IO.Path.Combine(folderToSave, imageFileName));
            }
            yield break;
        }


        // Yielding the WWW object suspends the coroutine until the download finishes.
        WWW www = new WWW(url);
        yield return www;

        // On any download error nothing is written and OnProfilePhotoFailed is raised.
        if (!String.IsNullOrEmpty(www.error))
        {
            if (OnProfilePhotoFailed != null)
            {
                OnProfilePhotoFailed(www.error);
            }
            yield break;
        }

        // Checked again because another download for the same id may have written the file while
        // this one waited; that file is kept and the loaded event still fires.
        if (!IOSystem.IsFileExist(folderToSave, imageFileName))
        {
            // The downloaded image is re-encoded as PNG, whatever its format, to match the .png
            // name.
            byte[] bytes = www.texture.EncodeToPNG();
            IOSystem.SaveBytes(Application.persistentDataPath, imageFileName, ref bytes, false, false);
        }

        if (OnProfilePhotoLoaded != null)
        {
            OnProfilePhotoLoaded(IO.Path.Combine(folderToSave, imageFileName));
        }
    }
}
