/*
 * Declares a networked subclass of FireCommand that adds nothing, so it runs the base non-duel
 * fire path unchanged: marker targeting, a local prefab spawn and finishing after one shot.
 * NetLocalDuelBehaviourStrategy executes it for its default shots.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;
using CytaVan.Core;
using CytaVan.Core.Command;
using CytaVan.Utils;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Player;
using Mivezo.Game.Units.AreaTrigger;
using Mivezo.Game.Units.Slugs;
using CytaVan.Core.Sound;
using Mivezo.Game.Items;
using Mivezo.Utils;
using Mivezo.Game.Units.Player.Strategy;
using Mivezo.Game.Spawner;
using Mivezo.Domain.Game.Units.Boss;
using Mivezo.Game.Weapon;
using Mivezo.Game.Character;
using DG.Tweening;
using Mivezo.Domain.Game.Units.Player;
using Mivezo.Network.Core;
using Mivezo.Game.Mission;
using Mivezo.Network.Sync;
using Mivezo.Game.Units.Slugs.Network;
using Mivezo.Game.Units.NetPlayer.Strategy;
using Mivezo.Game.Duel;
using Mivezo.Game.Units.Player;

namespace Mivezo.Game.Units.NetPlayer
{
    public class NetFireCommand : FireCommand
    {
        public NetFireCommand()
        {
        }
    }
}
