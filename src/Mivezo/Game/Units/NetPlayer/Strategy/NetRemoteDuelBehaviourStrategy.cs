/*
 * Gives the remote networked player the base BehaviorStrategy unchanged; NetPlayerController
 * selects it when IsLocal is false.
 */
using Mivezo.Game.Units.Player;
using Mivezo.Game.Units.Player.Strategy;

namespace Mivezo.Game.Units.NetPlayer.Strategy
{
    public class NetRemoteDuelBehaviourStrategy : BehaviorStrategy
    {
        public NetRemoteDuelBehaviourStrategy(PlayerController controller) : base(controller)
        {
        }
    }
}
