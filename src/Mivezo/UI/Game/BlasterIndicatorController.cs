/*
 * Shows the blaster calldown on the player's HUD, fed each update by how long the local player
 * must still wait before firing again.
 */
using CytaVan.UI;
using DarkTonic.MasterAudio;
using UnityEngine;
using Mivezo.Game.Units.Player;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Domain.Game.Units;
using Mivezo.Configuration;
using Mivezo.Game.Weapons;
namespace Mivezo.UI.Game
{
    internal class BlasterIndicatorController : UIController<BlasterIndicatorView>
    {
        private Slug _model;
        private PlayerController _controller;

        protected override void OnStart()
        {
            base.OnStart();
            PlayerManager.OnAddLocalPlayer((player) => 
            {
                // Keeps the local player's Flopper slug, whose CallDown is the full wait that
                // progress is measured against; until this callback runs, each update returns
                // early.
                _model = (player.Model as Humanoid).GetSlug(SlugType.Flopper);
                _controller = player;
            });
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (_model == null || _controller == null)
            {
                return;
            }
            if (_controller.NextFire > Time.time)
            {
                // This is the share of the calldown already elapsed: with CallDown 2 and NextFire
                // 0.5 seconds away, 1 - 0.5 / 2 gives 0.75.
                var value = (1f - (_controller.NextFire - Time.time) / _model.CallDown);
                View.SetCalldownProgress(value);
            }
            else
            {
                View.SetCalldownProgress(0);
            }
        }
    }

}
