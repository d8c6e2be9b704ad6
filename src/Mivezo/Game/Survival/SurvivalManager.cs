/*
 * Runs survival mode as a singleton. When the game model enters the Survival state, it computes a
 * score and reports it to the survival leaderboard. `Initialize` must be called to observe the
 * `GameController` model and, when a challenge is selected, to request friends. The player-data
 * events subscribed in `OnEnable` then record the local player and the challenge issuer, and start
 * loading the issuer's photo.
 */
namespace Mivezo.Game.Survival
{
    using System.Collections.Generic;
    using CytaVan.Core;
    using CytaVan.Domain;
    using CytaVan.Domain.Observer;

    using UnityEngine;

    public class SurvivalManager : MonoSingleton<SurvivalManager>, IObserver {

        public SurvivalManager() {
        }

        /// <summary>
        /// Entry for the local player, found by matching the player identifier in the loaded data.
        /// </summary>
        private GameServicePlayer _Me;

        /// <summary>
        /// Entry for the player who issued the selected challenge; it stays at its previous value
        /// when no loaded entry matches.
        /// </summary>
        private GameServicePlayer _Enemy;

        public GameServicePlayer Enemy {
            get {
                return this._Enemy;
            }
        }

        /// <summary>
        /// Requires a `GameController` in the scene; scores are reported only after this call has
        /// registered the observer.
        /// </summary>
        public void Initialize() {
            Mivezo.UI.Game.GameController gameController = GameObject.FindObjectOfType<Mivezo.UI.Game.GameController>();
            gameController.Model.AddObserver(this);

            if (DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge != null)
            {
                DonDestroyMonoSingleton<GameServiceContext>.Instance.GetFriends();
            }
        }

        private void OnEnable() {
            DonDestroyMonoSingleton<GameServiceContext>.Instance.OnPlayerDataLoaded += this.OnPlayerDataLoadedEvent;
            DonDestroyMonoSingleton<GameServiceContext>.Instance.OnProfilePhotoLoaded += this.OnLocalPlayerPhotoLoadedEvent;
        }

        private void OnDisable() {
            // Unsubscribes only while the context singleton is still alive.
            if (DonDestroyMonoSingleton<GameServiceContext>.IsAlive) {
                DonDestroyMonoSingleton<GameServiceContext>.Instance.OnPlayerDataLoaded -= this.OnPlayerDataLoadedEvent;
                DonDestroyMonoSingleton<GameServiceContext>.Instance.OnProfilePhotoLoaded -= this.OnLocalPlayerPhotoLoadedEvent;
            }

        }

        public void OnObjectChanged(object observable) {

            Debug.Log("SurvivalManager::OnObjectChanged");

            if (observable is Mivezo.Domain.GameModel)
            {
                var model = observable as Mivezo.Domain.GameModel;
                Debug.LogFormat("SurvivalManager::OnObjectChanged model == null ? {0}; model.State == Domain.GameState.Survival ?  ", (model == null), (model.State == Mivezo.Domain.GameState.Survival));

                if (model != null && model.State == Mivezo.Domain.GameState.Survival)
                {
                    float time = MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>.Instance.Model.Time;
                    int count = MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>.Instance.Model.KilledEnemyCount;
                    // Truncated seconds plus 1, plus 3 for each kill after the first. For example,
                    // 42.7 s and 5 kills give 42 + 1 + 12 = 55, and 0 kills subtract 3.
                    int score = (int)time + 1 + 3 * (count - 1);

                    string leaderBoardID = Mivezo.UI.Game.SurvivalController.GetLeaderBoardID();

                    DonDestroyMonoSingleton<GameServiceContext>.Instance.ReportScore(score, leaderBoardID);
                }
            }
        }

        private void InitLocalPlayer() {
        }

        /// <summary>
        /// Takes the first matching entry in each search and leaves the field unchanged when
        /// nothing matches.
        /// </summary>
        private void OnPlayerDataLoadedEvent(List<GameServicePlayer> playerData) {
            foreach (var player in playerData) {
                if (player.PlayerId == DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerIdentifier()) {
                    this._Me = player;
                    break;
                }
            }

            if (DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge != null)
            {
                foreach (var player in playerData) {
                    if (player.PlayerId == DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge.IssuingPlayerID) {
                        this._Enemy = player;
                        this._Enemy.LoadPhoto();
                        break;
                    }
                }
            }
        }

        private void OnLocalPlayerPhotoLoadedEvent(string pathToPhoto) {
        }
    }
}
