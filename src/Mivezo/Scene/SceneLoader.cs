using System;
using System.Collections.Generic;
using System.Linq;
using CytaVan.Scene;
using Mivezo.Scene.Daily;
using UnityEngine.SceneManagement;

namespace Mivezo.Scene
{
    /// <summary>
    /// Loads scenes by the scene controller type whose [SceneName] names them. A load with the
    /// loading scene goes through the scene marked [LoadingScene], which then calls LoadNextScene.
    /// The scenes left behind are kept, so LoadPrevScene can go back.
    /// </summary>
    public static class SceneLoader
    {
        private static readonly List<Type> _history = new List<Type>();
        private static Type _currentScene;
        private static Type _nextScene;
        private static Type _loadingScene;

        public static event Action OnSceneChangedEvent;
        public static event Action OnSceneReload;

        public static string GetSceneName(Type sceneType)
        {
            SceneNameAttribute attribute = (SceneNameAttribute)Attribute.GetCustomAttribute(sceneType, typeof(SceneNameAttribute));
            if (attribute == null)
            {
                throw new ArgumentException(sceneType.Name + " has no SceneName");
            }
            return attribute.Name;
        }

        private static Type LoadingScene
        {
            get
            {
                if (_loadingScene == null)
                {
                    _loadingScene = typeof(SceneLoader).Assembly.GetTypes().First(t => Attribute.IsDefined(t, typeof(LoadingSceneAttribute)));
                }
                return _loadingScene;
            }
        }

        public static void LoadScene<T>(bool withLoadingScene = true) where T : SceneController
        {
            LoadScene(typeof(T), withLoadingScene);
        }

        public static void LoadScene(Type sceneType)
        {
            LoadScene(sceneType, true);
        }

        public static void LoadScene(Type sceneType, bool withLoadingScene)
        {
            if (_currentScene != null)
            {
                _history.Add(_currentScene);
            }
            Go(sceneType, withLoadingScene);
        }

        /// <summary>
        /// Goes back to the scene before the current one; with none, nothing happens.
        /// </summary>
        public static void LoadPrevScene(bool withLoadingScene = true)
        {
            if (_history.Count == 0)
            {
                return;
            }
            Type prev = _history[_history.Count - 1];
            _history.RemoveAt(_history.Count - 1);
            Go(prev, withLoadingScene);
        }

        /// <summary>
        /// Goes back to the last scene of that type left behind, forgetting the scenes left after
        /// it; with none such, loads it as a new scene.
        /// </summary>
        public static void LoadFromPrev<T>(bool withLoadingScene = true) where T : SceneController
        {
            int index = _history.LastIndexOf(typeof(T));
            if (index < 0)
            {
                LoadScene(typeof(T), withLoadingScene);
                return;
            }
            _history.RemoveRange(index, _history.Count - index);
            Go(typeof(T), withLoadingScene);
        }

        /// <summary>
        /// Called by the loading scene: loads the scene that the last load asked for.
        /// </summary>
        public static void LoadNextScene(bool withLoadingScene)
        {
            if (_nextScene != null)
            {
                Go(_nextScene, withLoadingScene);
            }
        }

        /// <summary>
        /// Loads the current scene again; the listeners of OnSceneReload are told first.
        /// </summary>
        public static void ReloadScene(bool withLoadingScene = true)
        {
            if (_currentScene == null)
            {
                return;
            }
            if (OnSceneReload != null)
            {
                OnSceneReload();
            }
            Go(_currentScene, withLoadingScene);
        }

        /// <summary>
        /// Adds to the loaded scene, a daily map, the scene of the day's daily mission. The added
        /// scene is not kept in the history: leaving the map leaves it too.
        /// </summary>
        public static void LoadAdditiveScene(bool async)
        {
            string sceneName = GetSceneName(DailySceneManager.GetDaily().Logic);
            if (async)
            {
                SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            }
            else
            {
                SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
            }
        }

        public static void OnSceneChanged()
        {
            if (OnSceneChangedEvent != null)
            {
                OnSceneChangedEvent();
            }
        }

        private static void Go(Type sceneType, bool withLoadingScene)
        {
            _currentScene = sceneType;
            if (withLoadingScene)
            {
                _nextScene = sceneType;
                SceneManager.LoadScene(GetSceneName(LoadingScene));
            }
            else
            {
                _nextScene = null;
                SceneManager.LoadScene(GetSceneName(sceneType));
            }
        }
    }
}
