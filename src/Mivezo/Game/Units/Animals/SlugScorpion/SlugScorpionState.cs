using CytaVan.Core.State;

namespace Mivezo.Game.Units.Animals.SlugScorpion
{
    /// <summary>
    /// A state of the slug scorpion.
    /// </summary>
    public abstract class SlugScorpionState : MonoState
    {
        public SlugScorpionController Controller
        {
            get { return StateMachine.Controller as SlugScorpionController; }
        }
    }
}
