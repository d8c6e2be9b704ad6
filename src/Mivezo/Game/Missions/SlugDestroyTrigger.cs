/*
 * Turns its object into a trigger that is destroyed when a slug enters it. `OnCreate` makes sure a
 * `HitMarker` exists, adding one with a marker point 0.5 units up when none is present, and
 * registers the destroy sound. A qualifying slug spawns the effect and the extra objects, plays
 * the sound and destroys this object.
 */
namespace Mivezo.Game.Missions
{
    using CytaVan.Core;
    using Mivezo.Game.Units;
    using Mivezo.Game.Units.Slugs;
    using System.Collections.Generic;

    using UnityEngine;
    using CytaVan.Core.Sound;

    public class SlugDestroyTrigger : BaseMonoBehaviour
    {
        [SerializeField]
        private List<Configuration.SlugType> _types;

        [SerializeField]
        private bool DestroyAllSlugs = true;

        [SerializeField]
        private GameObject _fxObject;

        [SerializeField]
        private GameObject[] _SpawnObjects;

        [SerializeField]
        private SoundContainer _destroySound;

        private HitMarker _hitMarker;

        protected override void OnCreate()
        {
            base.OnCreate();

            this._hitMarker = this.GetComponent<HitMarker>();
            if(this._hitMarker == null)
            {
                this._hitMarker = this.gameObject.AddComponent<HitMarker>();
                var markerTransform = new GameObject("HitMarker").transform;
                markerTransform.parent = this.transform;
                markerTransform.localPosition = Vector3.up * 0.5f;
                this._hitMarker.Markers.Add(markerTransform);
            }

            if(this._destroySound != null)
            {
                this._destroySound.RegisterInSoundManager();
            }
        }

        private void OnTriggerEnter(Collider collider)
        {
            var slugController = collider.transform.GetComponent<SlugController>();

            // Because `&&` binds tighter than `||`, a slug qualifies either by a type listed in
            // `_types` or, when `DestroyAllSlugs` is set, by being any type other than Flopper; a
            // Flopper therefore needs to be listed.
            if (slugController != null && this._types.Contains(slugController.Model.Type) 
                || slugController != null && DestroyAllSlugs && slugController.Model.Type != Configuration.SlugType.Flopper  )
            {
                if(this._fxObject != null)
                {
                    var fx = Instantiate(this._fxObject, this.transform.position, Quaternion.identity) as GameObject;
                    fx.SetActive(true);

                    // The extra objects are spawned only when an effect object is also set, each
                    // at this trigger's position and rotation.
                    if(this._SpawnObjects!=null && _SpawnObjects.Length > 0)
                    {
                        for (int i = 0; i < _SpawnObjects.Length; i++)
                        {
                            if(_SpawnObjects[i]!=null)
                                Instantiate(this._SpawnObjects[i], this.transform.position, this.transform.rotation);
                        }
                    }
                }

                if (this._destroySound != null)
                {
                    this._destroySound.Play();
                }

                Destroy(this.GameObject);
            }
        }
    }
}
