/*
 * Base for environment objects that explode when their health runs out and hand effects to nearby
 * units. OnCreate optionally builds a health bar under the object. OnStart turns the configured
 * layer names into layer numbers, registers the explosion sound and collects every
 * EnvironmentAbility on the same GameObject. The first OnDamage that leaves the model dead plays
 * the sound and finds units within _range on those layers. Each unit whose HitMarker has a marker
 * not hidden behind CoverLayer then gets all abilities through UseAbilities.
 */
namespace Mivezo.Game.Environment
{
    using CytaVan.Core.Sound;
    using CytaVan.UI;
    using System.Collections.Generic;
    using Units;
    using UnityEngine;

    public abstract class InteractiveEnvironmentController : EnvironmentController
    {
        [SerializeField]
        private string[] _layers;
        protected int[] layers;

        [SerializeField]
        private float _range;

        [SerializeField]
        private SoundContainer _explosionSound;

        /// <summary>
        /// Set once the explosion has run, so later hits on a dead object do not explode again
        /// until a subclass clears it.
        /// </summary>
        protected bool exploideAfterDead;

        protected ProgressBarController _progressBar;
        [SerializeField]
        protected bool _createProgressBar;

        [SerializeField]
        private Vector3 _porgressBarPosition;
        [SerializeField]
        private Vector3 _progressBarScale;

        /// <summary>
        /// Filled in OnStart; UseAbilities walks it in the order GetComponents returned.
        /// </summary>
        private List<EnvironmentAbility> _abilities;

        protected override void OnCreate()
        {
            base.OnCreate();

            if (_createProgressBar)
            {
                CreateProgressBar();
            }
        }

        protected void CreateProgressBar()
        {
            // Loads the bar prefab from Resources and parents it with the inspector's local
            // position and scale, so the bar moves with the object.
            GameObject progressBarPrefab = Resources.Load("Prefabs/UI/LineProgressBar") as GameObject;
            this._progressBar = GameObject.Instantiate<GameObject>(progressBarPrefab).GetComponent<ProgressBarController>();
            this._progressBar.transform.parent = this.transform;
            this._progressBar.transform.localPosition = _porgressBarPosition;
            this._progressBar.transform.localScale = _progressBarScale;

            // The bar starts at the current health ratio, not at full.
            this._progressBar.Progress = this._model.Health / this._model.MaxHealth;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Layer names are resolved once here and reused by every explosion.
            this.layers = new int[this._layers.Length];
            for (int i = 0; i < this._layers.Length; i++)
            {
                this.layers[i] = LayerMask.NameToLayer(this._layers[i]);
            }
            if (_explosionSound != null)
            {
                _explosionSound.RegisterInSoundManager();
            }
            EnvironmentAbility[] abilities = GetComponents<EnvironmentAbility>();
            _abilities = new List<EnvironmentAbility>(abilities);
        }

        public override void OnDamage(float damage, Attacker parent = null)
        {
            // The base runs first so health is already updated when the death check below reads
            // it.
            base.OnDamage(damage, parent);

            if (this.Model == null)
            {
                return;
            }

            if (this.Model.IsDead() && !this.exploideAfterDead)
            {
                if (parent != null)
                {
                    // Records this object's type as the attacker's weapon type.
                    parent.weaponType = GetType();
                }
                PlayExplosionSound();
                this.exploideAfterDead = true;

                // Each layer number sets one bit; layers 8 and 10 give 256 + 1024 = 1280.
                int layers = 0;
                for (int i = 0; i < this.layers.Length; i++)
                {
                    layers |= 1 << (this.layers[i] & 31);
                }
                int mask = 0;
                // Only colliders on CoverLayer block line of sight to a unit's markers.
                int LayerCover = LayerMask.NameToLayer("CoverLayer");
                int coverMask = (1 << LayerCover);
                mask = coverMask;

                Collider[] tempColliders = PhysicsFacade.OverlapSphere(this.transform.position, this._range, layers);

                for (int i = 0; i < tempColliders.Length; i++)
                {
                    Transform newTransform = tempColliders[i].transform;

                    UnitController unitController = newTransform.GetComponent<UnitController>();
                    // Units without a controller, and invulnerable ones, are skipped.
                    if (unitController == null || unitController.Model.Invulnerability)
                    {
                        continue;
                    }

                    Vector3 originPoint = this.transform.position;
                    Vector3 targetDir = Vector3.zero;

                    // Units without a HitMarker are never affected. For the rest, a ray goes
                    // toward each marker in turn; the first one not blocked by cover applies the
                    // abilities, and the break keeps it to one application per unit.
                    HitMarker hitMarker = newTransform.GetComponent<HitMarker>();
                    if (hitMarker != null)
                    {
                        foreach (Transform hitTransform in hitMarker.Markers)
                        {
                            targetDir = hitTransform.position - originPoint;
                            float distance = (hitTransform.position - originPoint).magnitude;

                            Ray ray = new Ray(originPoint, targetDir);
                            RaycastHit hitInfo;

                            if (!PhysicsFacade.Raycast(ray, out hitInfo, distance, mask))
                            {
                                UseAbilities(unitController, parent);
                                break;
                            }
                        }
                    }
                }
            }
            // The bar is updated after every hit, fatal or not.
            if (this._progressBar != null)
            {
                this._progressBar.Progress = this._model.Health / this._model.MaxHealth;
            }
        }

        /// <summary>
        /// Also used by subclasses to apply effects to units entering a trigger.
        /// </summary>
        protected void UseAbilities(UnitController unitController, Attacker parent)
        {
            foreach (EnvironmentAbility ability in _abilities)
            {
                ability.ApplyEffect(unitController, parent);
            }
        }

        /// <summary>
        /// Returns the playing sound item, or null when no explosion sound is set.
        /// </summary>
        public CytaVan.Core.Sound.SoundItem PlayExplosionSound()
        {
            if (this._explosionSound != null)
            {
                return this._explosionSound.Play();
            }
            else
            {
                return null;
            }
        }
    }
}
