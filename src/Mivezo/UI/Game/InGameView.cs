using System;
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// The screen of a mission being played: the HUD with its pause button, the objective result
    /// message and the release bar. The buttons of the pause panels send their clicks here too, and
    /// the view passes each on as an event.
    /// </summary>
    public class InGameView : UIView
    {
        public event Action OnPauseEvent;
        public event Action OnResumeEvent;
        public event Action OnMapEvent;

        [SerializeField]
        private GameObject _hud;

        [SerializeField]
        private ObjectiveCompleteMessageView _objectiveCompleteMessage;

        [SerializeField]
        private GameObject _releaseBar;

        public ObjectiveCompleteMessageView ObjectiveCompleteMessage
        {
            get { return _objectiveCompleteMessage; }
        }

        public GameObject ReleaseBar
        {
            get { return _releaseBar; }
            set { _releaseBar = value; }
        }

        public void ShowHud(bool show)
        {
            if (_hud != null)
            {
                _hud.SetActive(show);
            }
        }

        private void OnBtnPauseClick()
        {
            if (OnPauseEvent != null)
            {
                OnPauseEvent();
            }
        }

        private void OnBtnResumeClick()
        {
            if (OnResumeEvent != null)
            {
                OnResumeEvent();
            }
        }

        private void OnBtnMapClick()
        {
            if (OnMapEvent != null)
            {
                OnMapEvent();
            }
        }
    }
}
