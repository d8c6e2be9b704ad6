using CytaVan.Domain;
using Mivezo.Domain.Game.Units;

namespace Mivezo.Domain
{
    /// <summary>
    /// The mission being played: the player's humanoid (Eli), the assistant's, and the mission's
    /// state. Observers are told when the state changes.
    /// </summary>
    public class GameModel : DomainObject
    {
        private readonly Humanoid _eli;
        private Humanoid _assistant;
        private Unit _boss;
        private GameState _state = GameState.Play;

        public GameModel(Humanoid eli)
        {
            _eli = eli;
        }

        public Humanoid Eli
        {
            get { return _eli; }
        }

        public Humanoid Assistant
        {
            get { return _assistant; }
            set { _assistant = value; }
        }

        /// <summary>
        /// The boss the player faces in a duel; in a network duel, the other player.
        /// </summary>
        public Unit Boss
        {
            get { return _boss; }
            set { _boss = value; }
        }

        public GameState State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    CommitAndNotify();
                }
            }
        }

        public bool GameWon
        {
            get { return _state == GameState.Won; }
        }

        public bool GameFailed
        {
            get { return _state == GameState.Failed; }
        }
    }
}
