/*
 * Component offering a call to report an integer score to a leaderboard.
 */
namespace CytaVan.Core.PlayFab
{
    using UnityEngine;

    public class PlayFabGameService : MonoBehaviour
    {
        public void ReportScore(string leaderBoardId, int score)
        {
        }
    }
}
