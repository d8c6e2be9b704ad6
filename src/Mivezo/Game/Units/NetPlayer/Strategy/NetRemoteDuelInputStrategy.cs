/*
 * Input for a remote networked duel player. When a slug use arrives for a slug type, it looks that
 * slug up on the humanoid model and runs NetDuelFireCommand, which on a remote controller only
 * plays the fire animation and sound.
 */
using Mivezo.Game.Units.Player;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Domain.Game.Units;

using Mivezo.Game.Units.Player.Strategy;
using CytaVan.Core.Command;
using CytaVan.Core;

namespace Mivezo.Game.Units.NetPlayer.Strategy
{
    public class NetRemoteDuelInputStrategy : BaseSplineInputStrategy
    {
        public NetRemoteDuelInputStrategy(PlayerController controller) : base(controller)
        {
        }


        #region implemented abstract members of InputStrategy

        public override void OnUseSlug(SlugType slugType)
        {
            // The cast assumes the controller's model is a Humanoid.
            Slug slug = (Controller.Model as Humanoid).GetSlug(slugType);
            MonoCommand.ExecuteOn<NetDuelFireCommand>(Controller.GameObject, Controller, slug);
        }

        #endregion
    }
}
