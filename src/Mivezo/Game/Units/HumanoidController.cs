using System.Collections;
using System.Collections.Generic;
using CytaVan.Core.Command;
using CytaVan.Core.Sound;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using UnityEngine;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// A unit with a blaster: the slugs it may fire, where its shots leave from, when it may fire
    /// next, and its turning to face what it attacks. Its subclasses take hits off the health
    /// themselves, each in its own way.
    /// </summary>
    public abstract class HumanoidController : UnitController
    {
        [SerializeField]
        private Transform _shotPoint;
        [SerializeField]
        private BlasterType _blasterType = BlasterType.Default;
        [SerializeField]
        private int _blasterLevel;
        [SerializeField]
        private ArmorType _armorType = ArmorType.Default;
        [SerializeField]
        private int _armorLevel;
        [SerializeField]
        private List<SlugType> _availableSlugs = new List<SlugType>();
        [SerializeField]
        private SoundContainer _walkSound;
        [SerializeField]
        private SoundContainer _slugShotSound;
        /// <summary>
        /// A special slug comes only after more Floppers than this since the last one.
        /// </summary>
        [SerializeField]
        private int _intensitySpecialSlug;

        private bool _canAttack = true;
        private bool _rotateToTarget;
        private float _nextFire;

        public Transform ShotPoint
        {
            get { return _shotPoint; }
        }

        public BlasterType BlasterType
        {
            get { return _blasterType; }
        }

        public int BlasterLevel
        {
            get { return _blasterLevel; }
        }

        public ArmorType ArmorType
        {
            get { return _armorType; }
        }

        public int ArmorLevel
        {
            get { return _armorLevel; }
        }

        public List<SlugType> AvailableSlugs
        {
            get { return _availableSlugs; }
        }

        public int IntensitySpecialSlug
        {
            get { return _intensitySpecialSlug; }
        }

        public bool CanAttack
        {
            get { return _canAttack; }
            set { _canAttack = value; }
        }

        /// <summary>
        /// The time from which the humanoid may fire again.
        /// </summary>
        public float NextFire
        {
            get { return _nextFire; }
        }

        public RotateToCommand RotateToCommand
        {
            get { return GetComponent<RotateToCommand>(); }
        }

        /// <summary>
        /// While set, the humanoid's body keeps turning to its attack target.
        /// </summary>
        public bool RotateToTarget
        {
            get { return _rotateToTarget; }
            set
            {
                _rotateToTarget = value;
                if (_rotateToTarget && AttackTarget != null)
                {
                    RotateToAttackTarget();
                }
                else if (!_rotateToTarget)
                {
                    RotateToCommand command = RotateToCommand;
                    if (command != null)
                    {
                        command.Finish(true);
                    }
                }
            }
        }

        public void SetBlasterType(BlasterType type)
        {
            _blasterType = type;
        }

        protected virtual void RotateToAttackTarget()
        {
            RotateToAttackTarget(Animator.transform);
        }

        protected void RotateToAttackTarget(Transform body)
        {
            MonoCommand.ExecuteOn<RotateToCommand>(GameObject, body, AttackTarget);
        }

        /// <summary>
        /// The next shot waits the blaster's time between shots, stretched by the attack speed
        /// coefficient.
        /// </summary>
        public void UpdateNextFire()
        {
            Humanoid model = Model as Humanoid;
            float interval = model != null ? model.Blaster.FireRate * model.CurrentAttackSpeedCoeficient() : 0f;
            _nextFire = Time.time + interval;
        }

        /// <summary>
        /// A fired slug is ready again once its cool-down has passed.
        /// </summary>
        public void ReloadSlug(Slug slug)
        {
            slug.NextFire = Time.time + slug.CallDown;
            StartCoroutine(ReloadSlugRoutine(slug));
        }

        private IEnumerator ReloadSlugRoutine(Slug slug)
        {
            yield return new WaitForSeconds(slug.CallDown);
            slug.Available = true;
        }

        /// <summary>
        /// A hit is recorded and told to the listeners, which read who dealt it, so a hit with no
        /// attacker (a level script's) is told to none; the health is the subclass's to lower.
        /// </summary>
        public override void OnDamage(float damage, Attacker attacker = null)
        {
            if (Model == null || Model.IsDead() || attacker == null)
            {
                return;
            }
            OnDamageRecieved(damage, attacker);
        }

        public SoundItem PlaySlugShotSound(SlugType type)
        {
            return _slugShotSound != null ? _slugShotSound.Play() : null;
        }

        public SoundItem PlayWalkSound()
        {
            return _walkSound != null ? _walkSound.Play() : null;
        }
    }
}
