/*
 * Four result-screen components fill in survival results each time they are enabled. They read
 * elapsed time and kill count from the mission statistics singleton, and each works out the same
 * score: whole seconds plus one, plus three for every kill after the first, clamped at zero.
 * SurvivalPauseResults and SurvivalSingleResult show the time as hours:minutes:seconds and keep a
 * best score in PlayerPrefs under SurvivalController's key. When a challenge is selected, they
 * show the challenge's score in place of that best. ChallengeResultView shows the rival's alias
 * and photo, and SurvivalChallengeResult picks which of two ChallengeResultView objects to show.
 */
namespace Mivezo.UI.Game {
    using System;
    using Mivezo.Domain;
    using UnityEngine;

    public class SurvivalPauseResults : MonoBehaviour {
        [SerializeField]
        private TextMesh _score;

        /// <summary>
        /// ScoreBest groups a parent GameObject with a score TextMesh; this one shows the stored
        /// best when no challenge is selected.
        /// </summary>
        [SerializeField]
        private ScoreBest _previousBestScore;

        /// <summary>
        /// Shown in place of _previousBestScore when a challenge is selected.
        /// </summary>
        [SerializeField]
        private ScoreBest _challengeScore;

        [SerializeField]
        private TextMesh _time;

        [SerializeField]
        private TextMesh _killedEnemies;

        private void OnEnable() {
            var gameController = FindObjectOfType<GameController>();
            // Defaults are set before the survival check, so outside survival the panel still
            // shows the previous-best group.
            _challengeScore.parent.SetActive(false);
            _previousBestScore.parent.SetActive(true);

            if (gameController != null && SurvivalController.IsSurvival(CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.Model.MissionSetting.Mission)) {
                var time = CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>.Instance.Model.Time;
                string[] times;

                string sec;
                string min;
                string hour;

                // TimeSpan's default text is [d.]hh:mm:ss[.fffffff]. Under one day,
                // "00:02:05.7000000" splits on ':' and '.' into hour, minute, second and fraction.
                // With whole seconds there is no fraction part, and indices 0 to 2 still hold.
                if (TimeSpan.FromSeconds(time).Days == 0) {
                    times = TimeSpan.FromSeconds(time).ToString().Split(':', ':', '.');
                    sec = times[2];
                    min = times[1];
                    hour = times[0];
                }
                else {
                    // From one day up, the day count comes first and is followed by '.'. For
                    // example, 93784.5 s gives "1.02:03:04.5000000", which splits to
                    // ["1","02","03","04","5000000"], so index 1 is the hour within the day.
                    times = TimeSpan.FromSeconds(time).ToString().Split(':', ':', ':', '.');
                    sec = times[3];
                    min = times[2];

                    int tmp;
                    // If parsing fails, tmp stays 0. Days are folded into hours, so 93784.5 s
                    // shows 2 + 1*24 = 26 hours.
                    int.TryParse(times[1], out tmp);
                    hour = (tmp + TimeSpan.FromSeconds(time).Days * 24).ToString();
                }

                // For example, 125.7 s with 4 kills gives 125 + 1 + 3*3 = 135, while 1.2 s with 0
                // kills gives 1 + 1 - 3 = -1, which the clamp raises to 0.
                int score = (int)time + 1 + 3 * (CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>.Instance.Model.KilledEnemyCount - 1);
                score = Mathf.Clamp(score, 0, int.MaxValue);

                _score.text = score.ToString();

                // Moves the parent left by 0.1325 for each digit after the first, so "135" sits at
                // -0.265.
                var _offstX = -0.1325f * (score.ToString().Length - 1);
                _score.transform.parent.localPosition = new Vector3(_offstX, 0, 0);

                var bestScoreKey = SurvivalController.GetSurvivaBestScoresKey();
                // On the first run the key is seeded with this score, so oldBestScore equals score
                // and the run cannot count as a new best.
                if (!CytaVan.Utils.PlayerPrefsSystem.HasKey(bestScoreKey)) {
                    PlayerPrefs.SetInt(bestScoreKey, score);
                }

                // Read before any update, so the screen shows the best from before this run.
                var oldBestScore = PlayerPrefs.GetInt(bestScoreKey);

                // In challenge mode the challenge's target score is shown, and the stored best is
                // not raised here (apart from the seeding above).
                if (CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge != null) {
                    _previousBestScore.parent.SetActive(false);
                    _challengeScore.parent.SetActive(true);
                    // Offset step is 0.085 per extra digit, smaller than the 0.1325 used for the
                    // main score.
                    var offstX = -0.085f * (CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge.Score.Value.ToString().Length - 1);
                    _challengeScore.score.transform.parent.localPosition = new Vector3(offstX, 0, 0);
                    _challengeScore.score.text = CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge.Score.Value.ToString();
                }
                else {
                    _challengeScore.parent.SetActive(false);
                    _previousBestScore.parent.SetActive(true);
                    _previousBestScore.score.text = oldBestScore.ToString();
                    var offstX = -0.085f * (oldBestScore.ToString().Length - 1);
                    _previousBestScore.score.transform.parent.localPosition = new Vector3(offstX, 0, 0);

                    // Replaced only on a strictly higher score; a tie keeps the old value.
                    if (oldBestScore < score) {
                        PlayerPrefs.SetInt(bestScoreKey, score);
                    }
                }

                // Minute and second are two-digit from TimeSpan's format, and the fraction was
                // dropped by the split. Example: "00:02:05".
                _time.text = string.Format("{0}:{1}:{2}", hour, min, sec);
                _killedEnemies.text = CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>
                                          .Instance.Model.KilledEnemyCount.ToString();
            }
        }
    }

    /// <summary>
    /// Fills a challenge result card, but only while GameController's state is Survival.
    /// </summary>
    public class ChallengeResultView : MonoBehaviour {
        [SerializeField]
        private TextMesh _score;

        [SerializeField]
        private TextMesh _challengeScore;

        [SerializeField]
        private TextMesh _rivalName;

        [SerializeField]
        private TextMesh _time;

        [SerializeField]
        private TextMesh _killedEnemies;

        [SerializeField]
        private tk2dSpriteFromTexture _enemyAvatar;

        private void OnEnable() {
            var gameController = FindObjectOfType<GameController>();

            if (gameController != null && gameController.Model.State == GameState.Survival) {
                var time = CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>.Instance.Model.Time;
                // Whole minutes, plus the remainder rounded to one decimal. For example, 125.67 s
                // gives "2" and "5.7".
                string minuteStr = ((int)(time / 60)).ToString();
                string secondsStr = Math.Round(time % 60, 1).ToString();

                int score = (int)time + 1 + 3 * (CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>.Instance.Model.KilledEnemyCount - 1);
                score = Mathf.Clamp(score, 0, int.MaxValue);

                _score.text = score.ToString();

                var leaderBoardID = SurvivalController.GetLeaderBoardID();

                var bestScoreKey = SurvivalController.GetSurvivaBestScoresKey();
                // Seeds the best-score key if it is absent; this view never raises it otherwise.
                if (!CytaVan.Utils.PlayerPrefsSystem.HasKey(bestScoreKey)) {
                    PlayerPrefs.SetInt(bestScoreKey, score);
                }

                // Reads the selected challenge with no null check, so this view relies on a
                // challenge being selected whenever it is enabled in survival state.
                _challengeScore.text = CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge.Score.Value.ToString();
                _rivalName.text = CytaVan.Core.MonoSingleton<Mivezo.Game.Survival.SurvivalManager>.Instance.Enemy.Alias;

                // Minutes are left out under one minute, so 45.26 s shows "45.3s" and 125.67 s
                // shows "2m 5.7s".
                if (!string.Equals(minuteStr, "0")) {
                    _time.text = string.Format("{0}m {1}s", minuteStr, secondsStr);
                }
                else {
                    _time.text = string.Format("{0}s", secondsStr);
                }

                _enemyAvatar.texture = CytaVan.Core.MonoSingleton<Mivezo.Game.Survival.SurvivalManager>.Instance.Enemy.ProfilePhoto;
                // Rebuilds the tk2d sprite after its texture is swapped for the rival's photo.
                _enemyAvatar.ForceBuild();
                _killedEnemies.text = CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>
                                          .Instance.Model.KilledEnemyCount.ToString();
            }
        }
    }

    /// <summary>
    /// Activating either child runs that ChallengeResultView's OnEnable, which fills its texts.
    /// _unDefeated is filled first and then hidden if the score wins.
    /// </summary>
    public class SurvivalChallengeResult : MonoBehaviour {
        [SerializeField]
        private ChallengeResultView _defeated;

        [SerializeField]
        private ChallengeResultView _unDefeated;

        void OnEnable() {
            GameController gameController = FindObjectOfType<GameController>();

            if (gameController != null && gameController.Model.State == GameState.Survival) {
                _defeated.gameObject.SetActive(false);
                _unDefeated.gameObject.SetActive(true);

                float time = CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>.Instance.Model.Time;

                // Same formula as the other result views, computed here as a float.
                float score = (int)time + 1 + 3 * (CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>.Instance.Model.KilledEnemyCount - 1);
                score = Mathf.Clamp(score, 0, (int)int.MaxValue);

                // _defeated is shown only when the score strictly exceeds the challenge score; a
                // tie keeps _unDefeated.
                if (score > CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge.Score.Value) {
                    _unDefeated.gameObject.SetActive(false);
                    _defeated.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Like SurvivalPauseResults, but marks a new best by swapping two object groups rather than
    /// showing a separate challenge panel.
    /// </summary>
    public class SurvivalSingleResult : MonoBehaviour {
        [SerializeField]
        private TextMesh _score;

        [SerializeField]
        private TextMesh _previousBestScore;

        [SerializeField]
        private TextMesh _time;

        [SerializeField]
        private TextMesh _killedEnemies;

        [SerializeField]
        private GameObject[] _bestScoresObject;

        [SerializeField]
        private GameObject[] _normalScoresObject;

        void OnEnable() {
            // Reset on every enable, so a new-best display from an earlier run does not stay
            // visible.
            SetBestScoresGroupActive(false);
            SetNormalScoresGroupActive(true);

            var gameController = FindObjectOfType<GameController>();

            if (gameController != null && SurvivalController.IsSurvival(CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.Model.MissionSetting.Mission)) {
                var time = CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>.Instance.Model.Time;
                string[] times;

                string sec;
                string min;
                string hour;

                if (TimeSpan.FromSeconds(time).Days == 0) {
                    times = TimeSpan.FromSeconds(time).ToString().Split(':', ':', '.');
                    sec = times[2];
                    min = times[1];
                    hour = times[0];
                }
                else {
                    times = TimeSpan.FromSeconds(time).ToString().Split(':', ':', ':', '.');
                    sec = times[3];
                    min = times[2];

                    int tmp;
                    int.TryParse(times[1], out tmp);
                    hour = (tmp + TimeSpan.FromSeconds(time).Days * 24).ToString();
                }

                int score = (int)time + 1 + 3 * (CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>.Instance.Model.KilledEnemyCount - 1);
                score = Mathf.Clamp(score, 0, (int)int.MaxValue);

                _score.text = score.ToString();

                var _offstX = -0.1325f * (score.ToString().Length - 1);
                _score.transform.parent.localPosition = new Vector3(_offstX, 0, 0);

                var bestScoreKey = SurvivalController.GetSurvivaBestScoresKey();
                if (!CytaVan.Utils.PlayerPrefsSystem.HasKey(bestScoreKey)) {
                    PlayerPrefs.SetInt(bestScoreKey, score);
                }

                var oldBestScore = PlayerPrefs.GetInt(bestScoreKey);

                // The stored best is shown first; the challenge branch then overwrites it with the
                // challenge's score.
                _previousBestScore.text = oldBestScore.ToString();

                if (CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge != null) {
                    // This branch neither moves the text nor updates the stored best.
                    _previousBestScore.text = CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge.Score.Value.ToString();
                }
                else {
                    var offstX = -0.085f * (oldBestScore.ToString().Length - 1);
                    _previousBestScore.transform.parent.localPosition = new Vector3(offstX, 0, 0);
                    // Strictly higher only. The groups swap to the best-score set and the new best
                    // is saved.
                    if (oldBestScore < score) {
                        SetNormalScoresGroupActive(false);
                        SetBestScoresGroupActive(true);
                        PlayerPrefs.SetInt(bestScoreKey, score);
                    }
                }

                _time.text = string.Format("{0}:{1}:{2}", hour, min, sec);
                _killedEnemies.text = CytaVan.Core.MonoSingleton<Mivezo.Game.Mission.MissionStatisticsController>
                                          .Instance.Model.KilledEnemyCount.ToString();
            }
        }

        /// <summary>
        /// Both group helpers accept a null array and skip null entries.
        /// </summary>
        private void SetBestScoresGroupActive(bool isActive) {
            if (_bestScoresObject != null) {
                for (int i = 0; i < _bestScoresObject.Length; ++i) {
                    if (_bestScoresObject[i] != null) {
                        _bestScoresObject[i].SetActive(isActive);
                    }
                }
            }
        }

        private void SetNormalScoresGroupActive(bool isActive) {
            if (_normalScoresObject != null) {
                for (int i = 0; i < _normalScoresObject.Length; ++i) {
                    if (_normalScoresObject[i] != null) {
                        _normalScoresObject[i].SetActive(isActive);
                    }
                }
            }
        }
    }
}
