using System;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Domain;
using UnityEngine;

/// <summary>
/// Persistent entry to the platform's game service (Google Play Games): signs the player in when it
/// starts, reports achievements and scores, opens the service's screens and keeps the challenges.
/// </summary>
public class GameServiceContext : DonDestroyMonoSingleton<GameServiceContext>
{
    public event Action OnPlayerAuthenticated;
    public event Action<string> OnTokenLoaded;
    public event Action<List<GameServicePlayer>> OnPlayerDataLoaded;
    public event Action<string> OnProfilePhotoLoaded;

    private IGameService _gameService;

    private List<GameServiceChallenge> _gameServiceChallenges = new List<GameServiceChallenge>();

    /// <summary>
    /// Set when the player logs in to Facebook.
    /// </summary>
    public static string FaceBookPlayerID { get; set; }

    /// <summary>
    /// The challenge the player picked in the service's screen; the game clears it when it is played.
    /// </summary>
    public GameServiceChallenge SelectedChallenge { get; set; }

    public List<GameServiceChallenge> GameServiceChallenges
    {
        get { return _gameServiceChallenges; }
    }

    public string PlayerAlias
    {
        get { return _gameService.PlayerAlias(); }
    }

    protected override void OnCreate()
    {
        base.OnCreate();

        _gameService = gameObject.AddComponent<GooglePlayStrategy>();
        _gameService.OnPlayerAuthenticated += PlayerAuthenticatedHandler;
        _gameService.OnPlayerFailedToAuthenticate += PlayerFailedToAuthenticateHandler;
        _gameService.OnTokenLoaded += TokenLoadedHandler;
        _gameService.OnPlayerDataLoaded += PlayerDataLoadedHandler;
        _gameService.OnProfilePhotoLoaded += ProfilePhotoLoadedHandler;
        _gameService.OnChallengesLoaded += ChallengesLoadedHandler;
        _gameService.OnPlayerDidSelectChallenge += PlayerDidSelectChallengeHandler;
        _gameService.OnReportScoreFinished += Debug.Log;
        _gameService.OnReportScoreFailed += Debug.LogWarning;
        _gameService.OnAchievmentUpdated += AchievmentUpdatedHandler;
        _gameService.OnAchievmentUpdateFailed += AchievmentUpdateFailedHandler;
    }

    private void Start()
    {
        AuthenticateLocalPlayer();
    }

    public void AuthenticateLocalPlayer()
    {
        _gameService.AuthenticateLocalPlayer();
    }

    public bool IsPlayerAuthenticated()
    {
        return _gameService.IsPlayerAuthenticated();
    }

    public string PlayerIdentifier()
    {
        return _gameService.PlayerIdentifier();
    }

    public void ReportAchievment(string achievementId)
    {
        _gameService.ReportAchievment(achievementId);
    }

    public void ReportScore(long score, string leaderboardId)
    {
        _gameService.ReportScore(score, leaderboardId);
    }

    public void ShowGameCenterViewController(GameServiceViewControllerState viewState = GameServiceViewControllerState.Default,
        GameServiceLeaderboardTimeScope timeScope = GameServiceLeaderboardTimeScope.AllTime, string leaderboardId = null)
    {
        _gameService.ShowGameCenterViewController(viewState, timeScope, leaderboardId);
    }

    /// <summary>
    /// The friends' data comes back through OnPlayerDataLoaded.
    /// </summary>
    public void GetFriends()
    {
        _gameService.RetrieveFriends();
    }

    private void PlayerAuthenticatedHandler()
    {
        // The challenges are asked for as soon as the player is known.
        _gameService.LoadChallengesList();

        if (OnPlayerAuthenticated != null)
        {
            OnPlayerAuthenticated();
        }
    }

    private void PlayerFailedToAuthenticateHandler(string error)
    {
        Debug.LogWarning("GameServiceContext::PlayerFailedToAuthenticate " + error);
    }

    private void TokenLoadedHandler(string token)
    {
        if (OnTokenLoaded != null)
        {
            OnTokenLoaded(token);
        }
    }

    private void PlayerDataLoadedHandler(List<GameServicePlayer> players)
    {
        if (OnPlayerDataLoaded != null)
        {
            OnPlayerDataLoaded(players);
        }
    }

    private void ProfilePhotoLoadedHandler(string pathToPhoto)
    {
        if (OnProfilePhotoLoaded != null)
        {
            OnProfilePhotoLoaded(pathToPhoto);
        }
    }

    private void ChallengesLoadedHandler(List<GameServiceChallenge> challenges)
    {
        _gameServiceChallenges = challenges;
    }

    private void PlayerDidSelectChallengeHandler(GameServiceChallenge challenge)
    {
        SelectedChallenge = challenge;
    }

    private void AchievmentUpdatedHandler(string achievementId)
    {
        Debug.Log("GameServiceContext::AchievmentUpdated " + achievementId);
    }

    private void AchievmentUpdateFailedHandler(string achievementId)
    {
        Debug.LogWarning("GameServiceContext::AchievmentUpdateFailed " + achievementId);
    }
}
