/*
 * Applies a consumable boost to the first AssistantController found in the scene by running the
 * boost command on its game object and model.
 */
using System;
using CytaVan.Core.Command;
using Mivezo.Configuration;
using Mivezo.Game.Units.Ally.Assistant;
using UnityEngine;

namespace Mivezo.Game.Units
{
    public class AssistanTarget : ITarget
    {
        public void Apply(Type typeOfBoost, ConsumableProperties config)
        {
            // The as-cast yields null when no assistant exists, and Apply then does nothing.
            var assistant = FindTarget(config) as AssistantController;
            if (assistant != null)
            {
                MonoCommand.ExecuteOn(typeOfBoost, assistant.GameObject, assistant.Model, config);
            }
        }

        public object FindTarget(ConsumableProperties config)
        {
            return GameObject.FindObjectOfType<AssistantController>();
        }
    }
}
