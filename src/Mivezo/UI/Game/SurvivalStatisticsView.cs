/*
 * On enable, the challenge button is hidden and the leaderboard button shown, and the
 * challenge-mode group replaces the single-mode group only when GameServiceContext has a selected
 * challenge.
 */
namespace Mivezo.UI.Game
{
    using CytaVan.UI;
    using UnityEngine;

    class SurvivalStatisticsView : UIView
    {
        [SerializeField]
        private GameObject _challengeMode;

        [SerializeField]
        private GameObject _singleMode;

        [SerializeField]
        private GameObject _btnChallenge;

        [SerializeField]
        private GameObject _btnLeaderboard;

        private void OnEnable()
        {
            _btnChallenge.SetActive(false);
            _btnLeaderboard.SetActive(true);

            _challengeMode.SetActive(false);
            _singleMode.SetActive(true);

            if (CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge != null) {
                _singleMode.SetActive(false);
                _challengeMode.SetActive(true);
            }
        }
    }
}
