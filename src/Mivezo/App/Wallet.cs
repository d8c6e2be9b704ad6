/*
 * Holds the player's gold, gems and tickets. Each setter stores the value and then calls
 * CommitAndNotify, so every change goes through that call, including the reward increments. The
 * reward success handlers add fixed amounts; the fail handlers change nothing and only log.
 */
using CytaVan.Domain;
using UnityEngine;

namespace Mivezo.App
{
    /// <summary>
    /// The player's money: gold, gems and multiplayer tickets. The reward methods pay what a
    /// rewarded ad or a gift gives.
    /// </summary>
    public class Wallet : DomainObject
    {
        /// <summary>
        /// These are fixed payouts per reward: a gold reward adds 100, and a gems or ticket reward
        /// adds 1.
        /// </summary>
        private const int REWARD_GOLD = 100;
        private const int REWARD_GEMS = 1;
        private const int REWARD_TICKETS = 1;

        private int _gold;
        private int _gems;
        private int _ticket;

        public int Gold
        {
            get { return _gold; }
            set
            {
                _gold = value;
                CommitAndNotify();
            }
        }

        public int Gems
        {
            get { return _gems; }
            set
            {
                _gems = value;
                CommitAndNotify();
            }
        }

        public int Ticket
        {
            get { return _ticket; }
            set
            {
                _ticket = value;
                CommitAndNotify();
            }
        }

        public void OnGetRewardSuccessEvent()
        {
            // The increment goes through the Gold setter rather than _gold, so it is committed
            // like any other change; for example, 250 gold becomes 350.
            Gold += REWARD_GOLD;
        }

        public void OnGetRewardFailEvent()
        {
            Debug.Log("Wallet: no gold reward, the ad was not watched");
        }

        public void OnGetGemsRewardSuccessEvent()
        {
            Gems += REWARD_GEMS;
        }

        public void OnGetGemsRewardFailEvent()
        {
            Debug.Log("Wallet: no gems reward, the ad was not watched");
        }

        public void OnGetTicketRewardSuccessEvent()
        {
            Ticket += REWARD_TICKETS;
        }
    }
}
