/*
 * Applies a consumable boost to the local player only. FindTarget returns
 * PlayerManager.LocalPlayer, and Apply casts it to PlayerController and skips the boost when that
 * gives null.
 */
using System;
using CytaVan.Core.Command;
using Mivezo.Configuration;
using Mivezo.Game.Units.Player;

namespace Mivezo.Game.Units
{
    public class PlayerTarget : ITarget
    {
        public void Apply(Type typeOfBoost, ConsumableProperties config)
        {
            var player = FindTarget(config) as PlayerController;
            if (player != null)
            {
                MonoCommand.ExecuteOn(typeOfBoost, player.GameObject, player.Model, config);
            }
        }

        public object FindTarget(ConsumableProperties config)
        {
            return PlayerManager.LocalPlayer;
        }
    }
}
