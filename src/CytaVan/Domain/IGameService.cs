/*
 * Declares what a platform game service implementation offers. Most calls return nothing and are
 * paired with events: AuthenticateLocalPlayer with OnPlayerAuthenticated or
 * OnPlayerFailedToAuthenticate, ReportScore with OnReportScoreFinished or OnReportScoreFailed, and
 * ReportAchievment with OnAchievmentUpdated or OnAchievmentUpdateFailed. IsPlayerAuthenticated,
 * PlayerIdentifier and PlayerAlias answer directly.
 */
using System;
using System.Collections.Generic;

namespace CytaVan.Domain
{
    /// <summary>
    /// A platform's game service (sign-in, achievements, leaderboards, challenges). Results come back
    /// through the events.
    /// </summary>
    public interface IGameService
    {
        event Action OnPlayerAuthenticated;
        event Action<string> OnPlayerFailedToAuthenticate;
        event Action<string> OnTokenLoaded;
        event Action<List<GameServicePlayer>> OnPlayerDataLoaded;
        event Action<string> OnProfilePhotoLoaded;
        event Action<List<GameServiceChallenge>> OnChallengesLoaded;
        /// <summary>
        /// Raised with the single challenge the player picked, unlike OnChallengesLoaded, which
        /// carries the whole list.
        /// </summary>
        event Action<GameServiceChallenge> OnPlayerDidSelectChallenge;
        event Action<string> OnReportScoreFinished;
        event Action<string> OnReportScoreFailed;
        event Action<string> OnAchievmentUpdated;
        event Action<string> OnAchievmentUpdateFailed;

        void AuthenticateLocalPlayer();

        bool IsPlayerAuthenticated();

        string PlayerIdentifier();

        string PlayerAlias();

        void ReportScore(long score, string leaderboardId);

        void ReportAchievment(string achievementId);

        /// <summary>
        /// viewState picks the screen; timeScope and leaderboardId are passed with it whichever
        /// screen is asked for.
        /// </summary>
        void ShowGameCenterViewController(GameServiceViewControllerState viewState, GameServiceLeaderboardTimeScope timeScope, string leaderboardId);

        void LoadChallengesList();

        void RetrieveFriends();
    }
}
