/*
 * Toggles a record button, saving the state as 1 or 0 under the isReplayKitEnabled preference and
 * swapping the icon between stop and record.
 */
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Game
{
    public class RecorderBtnController : UIController<RecorderBtnView>
    {
        protected override void _OnEnable()
        {

        }


        /// <summary>
        /// Starts false, so the first Record call turns recording on.
        /// </summary>
        bool recordStateBtn;
        private void Record()
        {
            recordStateBtn = !recordStateBtn;
            if (recordStateBtn)
            {
                PlayerPrefs.SetInt("isReplayKitEnabled", 1);
                View.RecordBtnIcon.SetSprite("icon_stop");
            }
            else
            {
                PlayerPrefs.SetInt("isReplayKitEnabled", 0);
                View.RecordBtnIcon.SetSprite("icon_record");
            }
        }
    }
}
