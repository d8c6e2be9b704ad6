/*
 * Covers the duel start with a waiting message, then counts down to the start time carried by the
 * duel start event and hides itself when that time arrives. The event handler swaps the message
 * for the timer. Update then compares the start time with PhotonNetwork.time each frame until
 * _started latches.
 */
using UnityEngine;

namespace Mivezo.UI.Multiplayer.Game
{
    public class WaitScreenViewController : CytaVan.UI.UIView
    {
        [SerializeField] private GameObject _messageRoot;
        [SerializeField] private GameObject _timerRoot;
        [SerializeField] private TextMesh _timer;

        private bool _started = false;
        private bool _countdown = false;
        private double _startTime = 0;

        /// <summary>
        /// Subscribes to a static event and unsubscribes when destroyed.
        /// </summary>
        protected override void OnStart()
        {
            Mivezo.Multiplayer.Events.NetworkEventsDispatcher.OnDuelStartEvent += OnDuelStartEvent;
        }

        protected override void OnReleaseResource()
        {
            Mivezo.Multiplayer.Events.NetworkEventsDispatcher.OnDuelStartEvent -= OnDuelStartEvent;
        }

        private void OnDuelStartEvent(double startTime)
        {
            _startTime = startTime;
            _countdown = true;

            _messageRoot.SetActive(false);
            _timerRoot.SetActive(true);
        }

        private void Update()
        {
            if (_started == false)
            {
                if (_countdown)
                {
                    // The cast truncates, so 0.9 seconds left already counts as started; with a
                    // start of 1005.4 and a network time of 1000.0, the timer shows 00:05.
                    int timeInSeconds = (int)(_startTime - PhotonNetwork.time);

                    if (timeInSeconds <= 0)
                    {
                        // Latches so later frames skip all work.
                        _started = true;
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        var seconds = timeInSeconds % 60;

                        _timer.text = string.Format("00:{0:00}", seconds);
                    }
                }
            }
        }

    }
}
