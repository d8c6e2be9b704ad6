/*
 * Input strategy for a remote networked player. Movement and rotation input are ignored, and using
 * a slug fires it through NetFireCommand at once. No range or cooldown check runs here, unlike in
 * the local attack strategy.
 */
using UnityEngine;

using CytaVan.Core.Command;

using Mivezo.Configuration;
using Mivezo.Domain.App.Provider;
using Mivezo.Domain.App.Provider.Sets;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Units.Player;
using Mivezo.Game.Units.Player.Strategy;

namespace Mivezo.Game.Units.NetPlayer.Strategy
{
    public class NetRemoteTPActionInputStrategy : TPActionInputStrategy
    {
        public NetRemoteTPActionInputStrategy(PlayerController controller) : base(controller)
        {			
		}

		override public void OnMove(Vector2 axises)
		{
		}

		override public void OnMoveEnd()
		{
		}

		override public void OnRotate(Vector2 axises)
		{
		}

        override public void OnUseSlug(SlugType slugType)
		{
			// Looks up the slug of the requested type on the model, which must be a Humanoid.
			Slug slug = (Controller.Model as Humanoid).GetSlug(slugType);
			NetFireCommand fireCommand = NetFireCommand.ExecuteOn<NetFireCommand> (Controller.GameObject, Controller, slug);
        }
    }
}
