/*
 * Reloads one slug type over the blaster's SlugReloadTime. OnStart reads the controller and slug
 * type, starts the reload animation and sound and records the end time. Update finishes the
 * command once that time is reached, and OnFinish makes the slug type the controller's next slug.
 * The SlugType, ReloadEndTime and ReloadTime getters expose the reload's progress.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.Command;
using CytaVan.Utils;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Units.Slugs;
using CytaVan.Core.Sound;
using Mivezo.Game.Items;
using Mivezo.Game.Units.Player;
using Mivezo.Game.Units.Player.Strategy;
using DG.Tweening;
using Mivezo.Domain.Game.Units.Player;
using Mivezo.Domain.Game.Units.Distrubates;

namespace Mivezo.Game.Units.Player
{
    public class ReloadCommand : MonoCommand<ReloadCommand>
    {
        private PlayerController _controller;
        private SlugType _slugType;

        private float _reloadEndTime;
        private float _reloadTime;

        public ReloadCommand()
        {

        }

        public SlugType SlugType
        {
            get
            {
                return _slugType;
            }
        }

        public float ReloadEndTime
        {
            get
            {
                return _reloadEndTime;
            }
        }

        public float ReloadTime
        {
            get
            {
                return _reloadTime;
            }
        }

        #region implemented abstract members of MonoCommand

        protected override void OnStart(object[] args)
        {
            _controller = (PlayerController)args[0];
            _slugType = (SlugType)args[1];

            _reloadTime = (_controller.Model as Humanoid).Blaster.SlugReloadTime;
            // Example: a SlugReloadTime of 1.5 started at Time.time 20 gives an end time of 21.5,
            // and Update finishes on the first frame at or after 21.5.
            _reloadEndTime = Time.time + _reloadTime;
            // The ReloadSpeed animator float receives the reload time itself.
            _controller.Animator.SetFloat("ReloadSpeed", (_controller.Model as Humanoid).Blaster.SlugReloadTime);
            _controller.Animator.SetTrigger("ReloadTrigger");
            _controller.PlaySlugLoadSound();
        }

        void Update()
        {
            if (_reloadEndTime <= Time.time)
            {
                Finish(true);
            }
        }

        protected override void OnFinish()
        {
            _controller.SetNextSlug(_slugType);

            // Unless the humanoid's ReloadInMotion is set, the model's speed coefficient keyed by
            // this command's type is removed.
            if (!(_controller.Model as Humanoid).ReloadInMotion)
            {
                _controller.Model.RemoveSpeedCoeficient(this.GetType());
            }
        }

        #endregion
    }
}
