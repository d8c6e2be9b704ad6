/*
 * Applies a consumable boost to every UnitController whose collider lies on the "AllyLayer" layer
 * within config.Radius of the local player's position. FindTarget collects those units with an
 * overlap sphere and returns the list as a plain object. Apply casts that object back to a list
 * and runs the boost command on each unit's game object and model.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core.Command;
using Mivezo.Configuration;
using Mivezo.Game.Units.Player;
using UnityEngine;

namespace Mivezo.Game.Units
{
    public class AreaTarget : ITarget
    {
        public void Apply(Type typeOfBoost, ConsumableProperties config)
        {
            var targets = FindTarget(config);
            // FindTarget returns object, so the type check guards the cast back to
            // List<UnitController>; with no units found the list is empty and no command runs.
            if (targets is List<UnitController>)
            {
                var units = targets as List<UnitController>;
                foreach (var unit in units)
                {
                    MonoCommand.ExecuteOn(typeOfBoost, unit.GameObject, unit.Model, config);
                }
            }
        }

        public object FindTarget(ConsumableProperties config)
        {
            var allies = new List<UnitController>();

            var mask = LayerMask.NameToLayer("AllyLayer");

            var player = PlayerManager.LocalPlayer;
            // The layer index becomes a one-bit mask (index 8 gives 1 << 8 = 256), so the sphere
            // only tests colliders on that layer.
            var colliders = PhysicsFacade.OverlapSphere(player.Transform.position, config.Radius, 1 << mask);
            for (int i = 0; i < colliders.Length; i++)
            {
                // Colliders on the layer without a UnitController are skipped.
                var target = colliders[i].GetComponent<UnitController>();
                if (target != null)
                {
                    allies.Add(target);
                }
            }

            return allies;
        }
    }
}
