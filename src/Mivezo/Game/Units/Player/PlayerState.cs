using CytaVan.Core.State;

namespace Mivezo.Game.Units.Player
{
    /// <summary>
    /// A state of the player's state machine; the player's behaviour strategy is told of each one.
    /// </summary>
    public class PlayerState : MonoState
    {
        public PlayerController Controller
        {
            get
            {
                return StateMachine != null ? StateMachine.Controller as PlayerController : null;
            }
        }
    }
}
