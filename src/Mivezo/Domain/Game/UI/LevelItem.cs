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

        /// <summary>
        /// The objectives' results in the mission being played, by objective index, until they are
        /// applied to its level.
        /// </summary>
        private static readonly Dictionary<int, int> _newObjectiveStatuses = new Dictionary<int, int>();

        private static int _current;
        private static int _last;

        private string _sceneName = string.Empty;
        private string _name = string.Empty;
        private LevelType _type;
        private int _order;
        private LevelStatus _status;

        /// <summary>
        /// The result of each objective of the level, by objective index.
        /// </summary>
        public List<int> _scores = new List<int>();

        /// <summary>
        /// The order of the campaign level being played, and of the last one set out on.
        /// </summary>
        public static int Current
        {
            get { return _current; }
            set { _current = value; }
        }

        public static int Last
        {
            get { return _last; }
            set { _last = value; }
        }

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

        /// <summary>
        /// The kept result of that objective (a LevelObjectiveStatus value), None when it has none.
        /// </summary>
        public int GetObjectiveStatus(int objective)
        {
            if (objective < 0 || objective >= _scores.Count)
            {
                return (int)LevelObjectiveStatus.None;
            }
            return _scores[objective];
        }

        /// <summary>
        /// Keeps the results of the mission just played: a success stays a success, and a failure
        /// is kept only where nothing better was.
        /// </summary>
        public void ApplyNewObjectiveStatuses()
        {
            foreach (KeyValuePair<int, int> status in _newObjectiveStatuses)
            {
                while (_scores.Count <= status.Key)
                {
                    _scores.Add((int)LevelObjectiveStatus.None);
                }
                if (status.Value == (int)LevelObjectiveStatus.Success || _scores[status.Key] == (int)LevelObjectiveStatus.None)
                {
                    _scores[status.Key] = status.Value;
                }
            }
            CommitAndNotify();
        }

        /// <summary>
        /// Records an objective's result in the mission being played.
        /// </summary>
        public static void SetNewObjectiveStatus(int objective, int status)
        {
            _newObjectiveStatuses[objective] = status;
        }

        /// <summary>
        /// The result of that objective in the mission being played, None while it has none.
        /// </summary>
        public static int GetNewObjectiveStatus(int objective)
        {
            int status;
            return _newObjectiveStatuses.TryGetValue(objective, out status) ? status : (int)LevelObjectiveStatus.None;
        }

        /// <summary>
        /// Forgets the results of the last mission, as a new one starts.
        /// </summary>
        public static void ClearNewObjectiveStatuses()
        {
            _newObjectiveStatuses.Clear();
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
