/*
 * Gives the local networked duel player the spline input of DuelSplineInputStrategy with nothing
 * added; NetPlayerController selects it when IsLocal is true.
 */
using UnityEngine;

using CytaVan.Core.Command;
using Mivezo.Configuration;
using CytaVan.Core;
using Mivezo.Game.Units.Player;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Mission;
using Mivezo.Game.Units.Player.Strategy;

namespace Mivezo.Game.Units.NetPlayer.Strategy
{
    public class NetLocalDuelInputStrategy : DuelSplineInputStrategy
    {
        public NetLocalDuelInputStrategy(PlayerController controller) : base(controller)
        {
        }
    }
}
