using UnityEngine;

namespace CytaVan.UI
{
    /// <summary>
    /// A screen's controller that owns its view: the view on the same GameObject, or else the first
    /// one among its children. The engine's messages reach subclasses as OnCreate (Awake), OnStart
    /// (Start), _OnEnable / _OnDisable, OnUpdate (Update) and OnReleaseResource (OnDestroy).
    /// </summary>
    public abstract class UIController<TView> : MonoBehaviour where TView : UIView
    {
        private TView _view;

        public TView View
        {
            get
            {
                if (_view == null)
                {
                    _view = GetComponent<TView>() ?? GetComponentInChildren<TView>(true);
                }
                return _view;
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

        private void OnEnable()
        {
            _OnEnable();
        }

        private void OnDisable()
        {
            _OnDisable();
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

        protected virtual void _OnEnable()
        {
        }

        protected virtual void _OnDisable()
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
