using CytaVan.UI;
using Mivezo.Domain.Game.Mission;
using UnityEngine;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// The panel of a won mission: the gold and gems it gave. Its buttons send their clicks to the
    /// in-game view.
    /// </summary>
    public class MissionCompleteView : UIView
    {
        [SerializeField]
        private MissionRewards _rewards = new MissionRewards();

        /// <summary>
        /// Shows what the mission gave; the rewards line is hidden when it gave nothing.
        /// </summary>
        public void ShowResult(MissionResult result)
        {
            int gold = result != null ? result.Gold : 0;
            int gems = result != null ? result.Gems : 0;
            if (_rewards._coins != null)
            {
                _rewards._coins.text = "+" + gold;
            }
            if (_rewards._gems != null)
            {
                _rewards._gems.text = "+" + gems;
            }
            if (_rewards._parent != null)
            {
                _rewards._parent.SetActive(gold > 0 || gems > 0);
            }
        }
    }
}
