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
    /// that follows a fired slug. Its state machine runs the duel's phases, such as a slug's flight.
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

        // A fired slug flies and explodes on its own: the duel keeps no list of either side's slugs.
        public void AddAllySlug(SlugController slug)
        {
        }

        public void AddEnemySlug(SlugController slug)
        {
        }
    }
}
