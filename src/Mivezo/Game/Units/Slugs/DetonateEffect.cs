/*
 * Arms a timed explosion on a unit. OnStart reads positional arguments, optionally attaches a
 * label object and sets the detonation time. Each frame, Update ends the effect without exploding
 * if the unit is gone or dead; at the deadline it instead spawns the particle, issues an
 * AreaDamageCommand and plays the sound before finishing. OnFinish removes the label in both
 * cases.
 */
using Mivezo.Game.Effects;
using CytaVan.Core.Command;
using CytaVan.Core.Sound;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    public class DetonateEffect : UnitEffect
    {
        private Attacker _parent;
        private float _damage;
        private int[] _layers;
        private UnitController _unitController;
        private float _delay = 3f;
        private float _detonateTime;
        private float _hittingArea = 1;
        private GameObject _effectLable;
        private GameObject _explosionParticle;
        private SoundContainer _explosionSound;

        public DetonateEffect()
        {
        }

        protected override void OnStart(object[] args)
        {
            // args[0] and args[1] are required; later positions are optional, and a shorter array
            // leaves the field defaults, such as a 3 second delay and area 1.
            this._unitController = (UnitController)args[0];
            this._damage = (float)args[1];
            if (args.Length > 2)
                this._delay = (float)args[2];
            if (args.Length > 3)
                this._hittingArea = (float)args[3];
            if (args.Length > 4)
                this._parent = (Attacker)args[4];

            // The label is instantiated only once, at the effect's position and parented to it, so
            // it follows the effect until OnFinish destroys it.
            if (_effectLable == null)
            {
                var obj = args.Length > 5 ? (args[5] as GameObject) : null;
                if (obj != null)
                {
                    this._effectLable = (Object.Instantiate(obj, transform.position, Quaternion.identity) as GameObject);
                    _effectLable.transform.parent = transform;
                }
            }

            if (args.Length > 6)
                this._explosionParticle = args[6] as GameObject;
            if (args.Length > 7)
                this._explosionSound = args[7] as SoundContainer;

            if (this._explosionSound != null)
                this._explosionSound.RegisterInSoundManager();

            this._layers = new int[3]
            {
        LayerMask.NameToLayer("EnemyLayer"),
        LayerMask.NameToLayer("AllyLayer"),
        LayerMask.NameToLayer("NeutralLayer")
            };
            // Started at time 10 with the default delay, detonation happens on the first Update at
            // or after 13.
            this._detonateTime = Time.time + this._delay;
        }

        private void Update()
        {
            if (_unitController == null || _unitController.Model.IsDead())
            {
                Finish(true);
                return;
            }

            if (_detonateTime <= Time.time)
            {
                if (_explosionParticle != null)
                    Object.Instantiate(_explosionParticle, transform.position, Quaternion.identity);
                // Arguments are position, radius, damage, target layers and parent, in that order.
                MonoCommand.Execute<AreaDamageCommand>(new object[] { gameObject.transform.position, _hittingArea, _damage, _layers, _parent });
                PlayExplosionSound();
                Finish(true);
                return;
            }
        }

        protected override void OnFinish()
        {
            base.OnFinish();
            if (_effectLable != null)
                Object.Destroy(_effectLable);
        }

        private SoundItem PlayExplosionSound()
        {
            return _explosionSound != null ? _explosionSound.Play() : null;
        }
    }

}
