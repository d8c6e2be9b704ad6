/*
 * Plays configured animations and an optional sound when the trigger fires; the sound is
 * registered with the sound manager at start so it can play later.
 */
namespace Mivezo.Game.Triggers
{
    using System;

    using CytaVan.Core.Sound;

    using UnityEngine;

    public class TriggerRunAnimations : Trigger
    {
        [SerializeField]
        private AnimationSettings[] _animations;

        [SerializeField]
        private SoundContainer _sound;

        protected override void OnStart()
        {
            if (_sound != null)
            {
                _sound.RegisterInSoundManager();
            }
        }

        protected override void OnTrigger()
        {
            foreach (AnimationSettings a in _animations)
            {
                // Animation.Play with no argument plays the component's default clip, so each
                // entry's clip is made the default first.
                a.animation.clip = a.clip;
                a.animation.Play();
            }

            if (_sound != null)
            {
                _sound.Play();
            }
        }

        [Serializable]
        public class AnimationSettings
        {
            public Animation animation;

            public AnimationClip clip;
        }
    }
}
