/*
 * Gives each PunBehaviour subclass T a single static Instance, registered in Awake. A duplicate
 * logs an error and destroys its own component before OnCreate can run.
 */
using Photon;
using UnityEngine;

namespace Mivezo.Multiplayer.Utils
{
    public class PhotonSingleton<T> : PunBehaviour where T : PhotonSingleton<T>
    {
        private static T _instance = null;

        public static T Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Setup hook for subclasses, run only by the component that became Instance.
        /// </summary>
        protected virtual void OnCreate()
        {

        }

        void Awake()
        {
            if (_instance != null)
            {
                Debug.LogErrorFormat("Instance of {0} already exists. GameObject \"{1}\" will be destroyed.", GetType().ToString(), gameObject.name);
                DestroyImmediate(this);
                return;
            }

            // Instance stays null until the first Awake has run.
            _instance = GetComponent<T>();

            OnCreate();
        }
    }
}
