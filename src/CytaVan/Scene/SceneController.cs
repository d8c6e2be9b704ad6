using UnityEngine;
using UnityEngine.SceneManagement;

namespace CytaVan.Scene
{
    /// <summary>
    /// The base of every scene controller. OnLoad runs when the controller wakes, OnLoaded once its
    /// scene has finished loading, OnUpdate each frame, and OnClose when the scene is left.
    /// Subclasses keep Start, Update, OnEnable and OnDisable for themselves.
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        private void Awake()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            OnLoad();
        }

        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            OnLoaded();
        }

        private void LateUpdate()
        {
            OnUpdate();
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            OnClose();
        }

        protected virtual void OnLoad()
        {
        }

        protected virtual void OnLoaded()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnClose()
        {
        }
    }
}
