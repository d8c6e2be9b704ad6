/*
 * Duel behaviour for the local networked player that swaps in network fire commands. Duel shots
 * run NetDuelFireCommand and default shots run NetFireCommand, and each then calls UpdateNextFire
 * on the controller.
 */
using Mivezo.Game.Units.Player;
using Mivezo.Game.Units.Player.Strategy;
using CytaVan.Core.Command;
using CytaVan.Core;
using Mivezo.Game.Duel;
using Mivezo.App;
using Mivezo.Game.Units.NetPlayer.Strategy;

namespace Mivezo.Game.Units.NetPlayer.Strategy
{
    public class NetLocalDuelBehaviourStrategy : DuelBehaviourStrategy
    {
        public NetLocalDuelBehaviourStrategy(PlayerController controller) : base(controller)
        {
        }

        protected override void FireDuel()
        {
            MonoCommand.ExecuteOn<NetDuelFireCommand>(Controller.GameObject, Controller, Controller.NextSlug);
            Controller.UpdateNextFire();
        }

        protected override void FireDefault()
        {
            // The arguments are the controller, the next slug, visibility checking off and a
            // projectile speed coefficient of 2, matching args[2] and args[3] in
            // FireCommand.OnStart; completion is passed to OnFireCommandFinish.
            var fireCommand = MonoCommand.ExecuteOn<NetFireCommand>(Controller.GameObject, Controller, Controller.NextSlug, false, 2f);
            fireCommand.AsyncToken.AddResponder(new Responder<FireCommand>(OnFireCommandFinish));
            Controller.UpdateNextFire();
        }
    }
}
