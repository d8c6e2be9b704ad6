/*
 * Runs the multiplayer ticket menu. Next spends a wallet ticket and opens the lobby. Once a
 * second, while the view's ticket count is zero or less, the controller asks GetAddTicketsData for
 * the time left before a refill. A nonzero span is shown as a countdown; a zero span grants ten
 * tickets and deletes the stored refill date. GetAddTicketsData owns that date in PlayerPrefs: it
 * creates one 90 minutes ahead when the date is missing and rewrites it when it has passed.
 */
using UnityEngine;

namespace Mivezo.UI.SurvivalMenu
{
    using CytaVan.Core;
    using CytaVan.Domain;
    using CytaVan.UI;
    using CytaVan.Utils;
    using Prime31;
    using Mivezo.App;
    using Mivezo.Domain.App.GameService;
    using Mivezo.Scene;
    using System;

    public class MultiplayerMenuController : UIController<MultiplayerMenuView>
    {
        private float updateTime = 0;
        private float updateDelay = 1;

        protected override void OnStart()
        {
            base.OnStart();

            // Shows 00:00:00 until the first timed check replaces it.
            string ticketsCountdown = string.Format("{0:D2}:{1:D2}:{2:D2}", 0, 0, 0);
            View.textTicketsCountdown.text = ticketsCountdown;

            View.ApplyModel(AppController.Instance.Model.Levels);

            // The first refill check runs one second after start.
            updateTime = Time.time + updateDelay;
        }

        protected override void _OnEnable()
        {
            View.OnBackEvent += OnBack;
            View.OnBtnGameServiceEvent += OnBtnGameService;
            View.OnBtnNextClickEvent += OnBtnNext;
        }

        protected override void _OnDisable()
        {
            View.OnBackEvent -= OnBack;
            View.OnBtnGameServiceEvent -= OnBtnGameService;
            View.OnBtnNextClickEvent -= OnBtnNext;
        }

        private void OnBack()
        {
            SceneLoader.LoadScene<MainSceneController>(false);
        }

        private void OnBtnGameService()
        {
            // Opens the platform game service on its leaderboards page.
            DonDestroyMonoSingleton<GameServiceContext>.Instance.ShowGameCenterViewController(GameServiceViewControllerState.Leaderboards, GameServiceLeaderboardTimeScope.AllTime, "YOUR_LEADERBOARD_ID");
        }

        /// <summary>
        /// Spends one wallet ticket, then swaps this menu for the lobby.
        /// </summary>
        private void OnBtnNext()
        {
            AppController.Instance.Model.Wallet.Ticket--;
            View._lobby.SetActive(true);
            this.gameObject.SetActive(false);
        }

        protected override void OnUpdate()
        {
            if (Time.time >= updateTime)
            {
                // The refill clock is only consulted while the player is out of tickets.
                if (View.CurTicketCount <= 0)
                {
                    TimeSpan span = GetAddTicketsData();

                    // A zero span comes from a passed date, an unparsable stored string, or a date
                    // equal to now. A passed date has just been rewritten 90 minutes ahead, but
                    // the key deletion here removes it in the same tick.
                    if (span.Ticks == 0)
                    {
                        AppController.Instance.Model.Wallet.Ticket += 10;
                        View.CurTicketCount += 10;
                        View.UpdateItem();
                        PlayerPrefs.DeleteKey("NextTicketsDate");
                    }
                    else
                    {
                        // Only the hour, minute and second parts are shown; a span of 1h 5m 9s
                        // displays as 01:05:09.
                        string ticketsCountdown = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
                        View.textTicketsCountdown.text = ticketsCountdown;
                    }
                }

                // Reschedules the next check one second ahead, whether or not the branch above
                // ran.
                updateTime = Time.time + updateDelay;
            }
        }

        /// <summary>
        /// Returns the time left until the stored refill date, or an empty span when the refill is
        /// due. Its side effect of writing the date to PlayerPrefs is what starts each 90-minute
        /// cycle.
        /// </summary>
        private TimeSpan GetAddTicketsData()
        {
            DateTime curDate = DateTime.Now;
            TimeSpan span = new TimeSpan();

            if (PlayerPrefsSystem.HasKey("NextTicketsDate"))
            {
                DateTime nextDate;
                if (DateTime.TryParse(PlayerPrefs.GetString("NextTicketsDate"), out nextDate))
                {
                    // A date equal to now passes this test but yields a zero span, which also
                    // counts as due.
                    if (nextDate.Ticks >= curDate.Ticks)
                    {
                        span = nextDate - curDate;
                    }
                    else
                    {
                        PlayerPrefs.SetString("NextTicketsDate", curDate.AddMinutes(90).ToString());
                    }
                }
            }
            else
            {
                PlayerPrefs.SetString("NextTicketsDate", curDate.AddMinutes(90).ToString());
                // The first call with no stored date returns the full 90 minutes.
                span = curDate.AddMinutes(90) - curDate;
            }

            return span;
        }

    }

}
