using UnityEngine;

namespace CytaVan.Core
{
    /// <summary>
    /// A singleton kept across scene loads. The first instance set up (by Awake, or by Instance when
    /// a subclass hides Awake) is the one; a later copy destroys its own GameObject. OnCreate runs
    /// once when the instance is set up, OnReleaseResource when it is destroyed.
    /// </summary>
    public abstract class DonDestroyMonoSingleton<T> : MonoBehaviour where T : DonDestroyMonoSingleton<T>
    {
        private static T _instance;

        private bool _isCreated;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    T found = FindObjectOfType<T>();
                    if (found == null)
                    {
                        found = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    found.Create();
                }
                return _instance;
            }
        }

        public static bool IsAlive
        {
            get { return _instance != null; }
        }

        protected void Awake()
        {
            Create();
        }

        private void Create()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            if (_isCreated)
            {
                return;
            }
            _instance = (T)this;
            _isCreated = true;
            DontDestroyOnLoad(gameObject);
            OnCreate();
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnReleaseResource()
        {
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
                OnReleaseResource();
            }
        }
    }
}
