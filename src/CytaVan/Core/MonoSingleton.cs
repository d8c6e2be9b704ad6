using UnityEngine;

namespace CytaVan.Core
{
    /// <summary>
    /// Gives the one object of type T: the one found in the loaded scenes, or a new one on its own
    /// GameObject when there is none. It is not kept across scene loads unless T keeps itself.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        public static bool IsAlive
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance != null;
            }
        }
    }
}
