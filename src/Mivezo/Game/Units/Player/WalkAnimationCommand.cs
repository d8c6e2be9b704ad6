/*
 * Drives the player's walk animation from the path finder's velocity and plays footstep sounds
 * while the distance to the path target keeps changing. OnStart caches the controller, animator
 * and path finder and finishes early if any of them is null. Update feeds the horizontal velocity
 * into the VelocityX and VelocityY parameters, rotated by RotateToCommand's angle when the
 * controller rotates to its target. OnFinish sets both parameters back to zero.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.Utils;
using CytaVan.Core.Command;
using CytaVan.Core.Sound;

namespace Mivezo.Game.Units.Player
{
    [SingletonCommand]
    public class WalkAnimationCommand : MonoCommand<WalkAnimationCommand>
    {
        PlayerController _controller;
        
        Animator _animator;
        UnitPathFinder _pathFinder;
        SoundItem _walkSound;

        Transform _animatorTransform;
        
        float _lastPlaySound;
        /// <summary>
        /// Squared distance to the path target from the previous frame, used to tell whether the
        /// player moved.
        /// </summary>
        float _prevDistance = 0;

		public WalkAnimationCommand ()
		{

		}

        #region implemented abstract members of MonoCommand

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _controller = (PlayerController)args[0];

            if (_controller == null)
            {
                Finish(true);
                return;
            }

            _animator = _controller.Animator;

            if (_animator == null) 
            {
                Finish(true);
                return;
            }

            _animatorTransform = _animator.transform;
            _pathFinder = _controller.PathFinder;

            if (_pathFinder == null) 
            {
                Finish(true);
                return;
            }

            _prevDistance = 0;
        }

        void Update()
        {
            // Only the x and z components are used, so vertical movement is ignored.
            var velocity = new Vector2(_pathFinder.MoveVelocity.x, _pathFinder.MoveVelocity.z);

            if (_controller.RotateToTarget)
            {
                // Assumes a RotateToCommand sits on the same object whenever RotateToTarget is
                // true.
                var rotateToCommand = GetComponent<RotateToCommand>();
                velocity = MathUtil.Rotate(velocity, rotateToCommand.Angle);
            } else
            {
                // Without target rotation, the animator transform's local rotation is reset to
                // zero.
                _animatorTransform.localEulerAngles = Vector3.zero;
            }

            _animator.SetFloat("VelocityX", velocity.x);
            _animator.SetFloat("VelocityY", velocity.y);

            var sqrDist = Vector3.SqrMagnitude(_pathFinder.target.position - _controller.Transform.position);

            // A step sound is tried only when the squared distance changed by 0.001 or more since
            // the last frame.
            if (!(Mathf.Abs(_prevDistance - sqrDist) < 0.001f))
            {
                PlayWalkSound();
            }

            _prevDistance = sqrDist;
        }

        void PlayWalkSound()
        {
            // The minimum gap between steps is 2 / CurrentSpeed seconds; at speed 4 that is 0.5
            // seconds.
            if (Time.time - _lastPlaySound < 1f/_controller.Model.CurrentSpeed * 2f)
            {
                return;
            }

            _walkSound = _controller.PlayWalkSound();

            if (_walkSound != null)
            {
                // Parents the sound to this object so it follows the player; the cooldown restarts
                // only when a sound was returned.
                _walkSound.transform.parent = base.transform;
                _walkSound.transform.localPosition = Vector3.zero;

                _lastPlaySound = Time.time;
            }
        }

        protected override void OnFinish()
        {
            if (_animator != null)
            {
                _animator.SetFloat("VelocityX", 0);
                _animator.SetFloat("VelocityY", 0);
            }
        }

        #endregion
    }
}
