/*
 * Applies a consumable boost to both the local player and the scene's assistant, each only when
 * present. For a FirstAidKit, each unit gets a fresh config whose Health is a quarter of that
 * unit's own MaxHealth, not the passed config. Other boost types receive config unchanged.
 * FindTarget builds the same pair as a list, but Apply looks both units up itself and does not
 * call it.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core.Command;
using Mivezo.Configuration;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.Game.Units.Player;
using UnityEngine;

namespace Mivezo.Game.Units
{
    public class PlayerAndAssistantTarget : ITarget
    {
        public void Apply(Type typeOfBoost, ConsumableProperties config)
        {
            var player = PlayerManager.LocalPlayer;
            if (player != null)
            {
                // For example, MaxHealth 200 gives Health 50. Fields other than Health keep the
                // new config's defaults.
                if (typeOfBoost == typeof(FirstAidKit))
                {
                    var newConfig = new ConsumableProperties();
                    newConfig.Health = player.Model.MaxHealth / 4f;
                    MonoCommand.ExecuteOn(typeOfBoost, player.GameObject, player.Model, newConfig);
                }
                else
                {
                    MonoCommand.ExecuteOn(typeOfBoost, player.GameObject, player.Model, config);
                }
            }

            // The assistant is looked up on its own, so it is still boosted when there is no local
            // player.
            var assistant = GameObject.FindObjectOfType<AssistantController>();
            if (assistant != null)
            {
                if (typeOfBoost == typeof(FirstAidKit))
                {
                    var newConfig = new ConsumableProperties();
                    newConfig.Health = assistant.Model.MaxHealth / 4f;
                    MonoCommand.ExecuteOn(typeOfBoost, assistant.GameObject, assistant.Model, newConfig);
                }
                else
                {
                    MonoCommand.ExecuteOn(typeOfBoost, assistant.GameObject, assistant.Model, config);
                }
            }
        }

        public object FindTarget(ConsumableProperties config)
        {
            // The list holds zero, one or two units, with the player first when present.
            var allies = new List<UnitController>();

            var player = PlayerManager.LocalPlayer;
            var assistant = GameObject.FindObjectOfType<AssistantController>();

            if (player != null)
            {
                allies.Add(player);
            }

            if (assistant != null)
            {
                allies.Add(assistant);
            }

            return allies;
        }
    }
}
