using System;
using System.Collections.Generic;

namespace Mivezo.Game.Units.Player
{
    /// <summary>
    /// The players of the mission: the local one, and in a duel the remote one too. Whoever waits for
    /// a player is called at once when it is already there, or as soon as it comes.
    /// </summary>
    public static class PlayerManager
    {
        private static readonly List<PlayerController> _players = new List<PlayerController>();
        private static readonly List<Action<PlayerController>> _localPlayerWaiters = new List<Action<PlayerController>>();
        private static readonly List<Action<PlayerController, PlayerController>> _duelWaiters = new List<Action<PlayerController, PlayerController>>();

        public static PlayerController LocalPlayer
        {
            get
            {
                _players.RemoveAll(p => p == null);
                return _players.Find(p => p.IsLocal);
            }
        }

        /// <summary>
        /// The other side of a duel, or null.
        /// </summary>
        public static PlayerController RemotePlayer
        {
            get
            {
                _players.RemoveAll(p => p == null);
                return _players.Find(p => !p.IsLocal);
            }
        }

        public static void Add(PlayerController player)
        {
            if (player == null || _players.Contains(player))
            {
                return;
            }
            _players.Add(player);
            CallWaiters();
        }

        public static void Remove(PlayerController player)
        {
            _players.Remove(player);
        }

        /// <summary>
        /// Calls back with the local player, now or when it is added.
        /// </summary>
        public static void OnAddLocalPlayer(Action<PlayerController> callback)
        {
            _localPlayerWaiters.Add(callback);
            CallWaiters();
        }

        /// <summary>
        /// Calls back with the local player and his foe once both are in the duel.
        /// </summary>
        public static void OnDuel(Action<PlayerController, PlayerController> callback)
        {
            _duelWaiters.Add(callback);
            CallWaiters();
        }

        // A waiter of a scene that is gone (its object destroyed) is not called.
        private static bool IsGone(Delegate waiter)
        {
            UnityEngine.Object owner = waiter.Target as UnityEngine.Object;
            return waiter.Target is UnityEngine.Object && owner == null;
        }

        private static void CallWaiters()
        {
            _localPlayerWaiters.RemoveAll(IsGone);
            _duelWaiters.RemoveAll(IsGone);
            PlayerController local = LocalPlayer;
            if (local == null)
            {
                return;
            }
            List<Action<PlayerController>> localWaiters = new List<Action<PlayerController>>(_localPlayerWaiters);
            _localPlayerWaiters.Clear();
            foreach (Action<PlayerController> waiter in localWaiters)
            {
                waiter(local);
            }
            PlayerController remote = RemotePlayer;
            if (remote == null)
            {
                return;
            }
            List<Action<PlayerController, PlayerController>> duelWaiters = new List<Action<PlayerController, PlayerController>>(_duelWaiters);
            _duelWaiters.Clear();
            foreach (Action<PlayerController, PlayerController> waiter in duelWaiters)
            {
                waiter(local, remote);
            }
        }
    }
}
