using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units.Player;
using Mivezo.Game.Units.Player.Strategy;
using Mivezo.UI.Game;

namespace Mivezo.Game.Units.Ally
{
    /// <summary>
    /// Eli, the player's hero outside duels. His humanoid is the mission's, built by the game
    /// controller with the blaster, armour and slugs of the mission setting, so what happens to him
    /// is what the mission sees. He walks with his path finder and, while he has a target, loads and
    /// fires at it by himself.
    /// </summary>
    public class EliController : PlayerController
    {
        protected override Humanoid CreateModel()
        {
            return FindObjectOfType<GameController>().Model.Eli;
        }

        protected override IInputStrategy CreateInputStrategy()
        {
            return new ActionInputStrategy(this);
        }

        protected override IBehaviorStrategy CreateBehaviorStrategy()
        {
            return new ActionBehaviorStrategy(this);
        }
    }
}
