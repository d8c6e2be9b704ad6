using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Core.State;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Player;
using Mivezo.Game.Units.Slugs;
using Mivezo.UI.Game.Camera;
using UnityEngine;

namespace Mivezo.Game.Duel
{
    /// <summary>
    /// The arena of a duel: the player, the boss he faces (in a network duel, the other player), the camera
    /// that follows a fired slug and the slugs in flight on either side. Its state machine runs the duel's
    /// phases, such as a slug's flight.
    /// </summary>
    public class DuelManager : MonoSingleton<DuelManager>
    {
        [SerializeField]
        private UnitController _playerController;

        [SerializeField]
        private Transform _bossTransform;

        [SerializeField]
        private SlugSmoothFollow _slugSmoothFollow;

        private StateMachine _stateMachine;
        private readonly List<SlugController> _allySlugs = new List<SlugController>();
        private readonly List<SlugController> _enemySlugs = new List<SlugController>();

        public UnitController PlayerController
        {
            get { return _playerController; }
            set { _playerController = value; }
        }

        public Transform BossTransform
        {
            get { return _bossTransform; }
            set { _bossTransform = value; }
        }

        public SlugSmoothFollow SlugSmoothFollow
        {
            get { return _slugSmoothFollow; }
        }

        public StateMachine StateMachine
        {
            get
            {
                if (_stateMachine == null)
                {
                    _stateMachine = GetComponent<StateMachine>() ?? gameObject.AddComponent<StateMachine>();
                    _stateMachine.Controller = this;
                }
                return _stateMachine;
            }
        }

        /// <summary>
        /// The player's slugs still in flight.
        /// </summary>
        public IList<SlugController> AllySlugs
        {
            get
            {
                _allySlugs.RemoveAll(slug => slug == null);
                return _allySlugs.AsReadOnly();
            }
        }

        /// <summary>
        /// The foe's slugs still in flight.
        /// </summary>
        public IList<SlugController> EnemySlugs
        {
            get
            {
                _enemySlugs.RemoveAll(slug => slug == null);
                return _enemySlugs.AsReadOnly();
            }
        }

        /// <summary>
        /// In a network duel, the local player faces the other player, who takes the boss's place.
        /// </summary>
        private void Start()
        {
            PlayerManager.OnDuel(OnDuel);
        }

        private void OnDuel(PlayerController player, PlayerController foe)
        {
            _playerController = player;
            _bossTransform = foe.Transform;
            player.AttackTarget = foe.Transform;
            foe.AttackTarget = player.Transform;
        }

        public void AddAllySlug(SlugController slug)
        {
            Add(_allySlugs, slug);
        }

        public void AddEnemySlug(SlugController slug)
        {
            Add(_enemySlugs, slug);
        }

        // A slug leaves the list when it explodes; one destroyed otherwise is dropped when the list is read.
        private static void Add(List<SlugController> slugs, SlugController slug)
        {
            if (slug == null || slugs.Contains(slug))
            {
                return;
            }
            slugs.Add(slug);
            slug.OnExplosionEvent += exploded => slugs.Remove(exploded);
        }
    }
}
