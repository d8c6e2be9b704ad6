/*
 * Forwards each engine message to a protected virtual hook that is empty by default, so a subclass
 * overrides only the hooks it needs; the private message methods hold no logic of their own.
 */
using UnityEngine;

namespace CytaVan.Core
{
    /// <summary>
    /// A game behaviour whose engine messages reach subclasses as OnCreate (Awake), OnStart (Start),
    /// OnUpdate (Update) and OnReleaseResource (OnDestroy), with its GameObject and Transform cached.
    /// </summary>
    public abstract class BaseMonoBehaviour : MonoBehaviour
    {
        private GameObject _gameObject;
        private Transform _transform;

        public GameObject GameObject
        {
            get
            {
                // The first read stores the engine's gameObject, and later reads return the stored
                // reference; the check uses the engine's own null comparison.
                if (_gameObject == null)
                {
                    _gameObject = gameObject;
                }
                return _gameObject;
            }
        }

        public Transform Transform
        {
            get
            {
                // Same lazy caching as GameObject, for the transform.
                if (_transform == null)
                {
                    _transform = transform;
                }
                return _transform;
            }
        }

        private void Awake()
        {
            OnCreate();
        }

        private void Start()
        {
            OnStart();
        }

        private void Update()
        {
            OnUpdate();
        }

        private void OnDestroy()
        {
            OnReleaseResource();
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnReleaseResource()
        {
        }
    }
}
