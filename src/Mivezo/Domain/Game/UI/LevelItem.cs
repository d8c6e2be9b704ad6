using System;
using System.Collections.Generic;
using System.Linq;
using CytaVan.Domain;
using CytaVan.Scene;
using Newtonsoft.Json;

namespace Mivezo.Domain.Game.UI
{
    /// <summary>
    /// A level of the game and the player's progress on it. The level is kept by the name of its
    /// scene controller class; Scene is that class, or null while the class is not in the game.
    /// </summary>
    public class LevelItem : DomainObject
    {
        private static Dictionary<string, Type> _sceneTypes;

        private string _sceneName = string.Empty;
        private string _name = string.Empty;
        private LevelType _type;
        private int _order;
        private LevelStatus _status;

        /// <summary>
        /// The result of each objective of the level, by objective index.
        /// </summary>
        public List<int> _scores = new List<int>();

        [JsonProperty("Scene")]
        public string SceneName
        {
            get { return _sceneName; }
            set { _sceneName = value ?? string.Empty; }
        }

        [JsonIgnore]
        public Type Scene
        {
            get { return FindSceneType(_sceneName); }
        }

        /// <summary>
        /// The name the map shows, such as "2.1".
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public LevelType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        public LevelStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                CommitAndNotify();
            }
        }

        public bool IsLevelOf(Type scene)
        {
            return scene != null && scene.Name == _sceneName;
        }

        /// <summary>
        /// The scene controller class of that name, or null when the game has none.
        /// </summary>
        internal static Type FindSceneType(string name)
        {
            if (_sceneTypes == null)
            {
                _sceneTypes = new Dictionary<string, Type>();
                foreach (Type type in typeof(LevelItem).Assembly.GetTypes().Where(t => typeof(SceneController).IsAssignableFrom(t)))
                {
                    _sceneTypes[type.Name] = type;
                }
            }
            Type sceneType;
            return _sceneTypes.TryGetValue(name, out sceneType) ? sceneType : null;
        }
    }
}
