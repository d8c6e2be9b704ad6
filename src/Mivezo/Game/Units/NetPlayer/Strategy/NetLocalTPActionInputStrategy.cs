/*
 * Input strategy for the local networked player; it overrides nothing, so it behaves exactly like
 * the base third-person input strategy.
 */
using UnityEngine;

using CytaVan.Core.Command;

using Mivezo.Configuration;
using Mivezo.Domain.App.Provider;
using Mivezo.Domain.App.Provider.Sets;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Units.Player;
using Mivezo.Game.Units.Player.Strategy;

namespace Mivezo.Game.Units.NetPlayer.Strategy
{
    public class NetLocalTPActionInputStrategy : TPActionInputStrategy
    {
        public NetLocalTPActionInputStrategy(PlayerController controller) : base(controller)
        {			
        }
    }
}
