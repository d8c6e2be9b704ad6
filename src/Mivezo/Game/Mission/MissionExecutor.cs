using System;
using CytaVan.Core;
using CytaVan.Domain.Observer;
using CytaVan.Plugins;
using CytaVan.Scene;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain;
using Mivezo.Domain.Game.Mission;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Game.Units;
using Mivezo.UI.Game;
using UnityEngine;

namespace Mivezo.Game.Mission
{
    /// <summary>
    /// Runs a level's mission to its end. The mission is won once the level's main objective is
    /// complete (and no cut scene is playing), and failed when the main objective fails or the
    /// player dies; in a survival level the player's death ends the run instead. At the end the
    /// statistics stop, and a won mission's result (rewards, objectives' results, the level
    /// completed and the next one unlocked) goes to the app's model, and the level is marked as
    /// played to its end.
    /// </summary>
    public class MissionExecutor : MonoBehaviour, IObserver
    {
        private GameController _gameController;
        private LevelItem _level;
        private Type _scene;
        private Humanoid _eli;
        private MissionResult _result;
        private bool _isFinished;

        public event Action<MissionResult> OnMissionFinishedEvent;

        /// <summary>
        /// The result of the mission once it is over, else null.
        /// </summary>
        public MissionResult Result
        {
            get { return _result; }
        }

        public LevelItem Level
        {
            get { return _level; }
        }

        /// <summary>
        /// Whether the scene is a survival level, one with a leaderboard.
        /// </summary>
        public bool IsSurvival
        {
            get { return _scene != null && Attribute.IsDefined(_scene, typeof(LeaderBoardIDAttribute)); }
        }

        private void Start()
        {
            LevelItem.ClearNewObjectiveStatuses();
            _gameController = MonoSingleton<GameController>.Instance;
            _level = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
            Scene.MivezoSceneController scene = FindObjectOfType<Scene.MivezoSceneController>();
            _scene = scene != null ? scene.GetType() : (_level != null ? _level.Scene : null);
            _gameController.Model.AddObserver(this);
            _eli = _gameController.Model.Eli;
            _eli.AddObserver(this);
            DonDestroyMonoSingleton<AnalyticsManager>.Instance.StartLevel();
        }

        private void OnDestroy()
        {
            if (_gameController != null)
            {
                _gameController.Model.RemoveObserver(this);
            }
            if (_eli != null)
            {
                _eli.RemoveObserver(this);
            }
        }

        private void Update()
        {
            if (_gameController == null || _gameController.Model.State != GameState.Play)
            {
                return;
            }
            int main = LevelItem.GetNewObjectiveStatus((int)ObjectiveType.Main);
            if (main == (int)LevelItemObjectiveState.Complete && !_gameController.IsPlayCutScene)
            {
                _gameController.OnFinishGame(true);
            }
            else if (main == (int)LevelItemObjectiveState.Failed)
            {
                _gameController.OnFinishGame(false);
            }
        }

        public void OnObjectChanged(object observable)
        {
            if (observable == _eli)
            {
                OnEliChanged();
            }
            else if (observable is GameModel)
            {
                OnStateChanged((observable as GameModel).State);
            }
        }

        /// <summary>
        /// Brings the player back after a failure: full health, and the mission goes on.
        /// </summary>
        public void Respawn()
        {
            _eli.AddHealth(_eli.MaxHealth);
            _gameController.Model.State = GameState.Play;
        }

        private void OnEliChanged()
        {
            GameState state = _gameController.Model.State;
            if (!_eli.IsDead() || (state != GameState.Play && state != GameState.CutScene))
            {
                return;
            }
            if (IsSurvival)
            {
                _gameController.Model.State = GameState.Survival;
            }
            else
            {
                _gameController.OnFinishGame(false);
            }
        }

        private void OnStateChanged(GameState state)
        {
            switch (state)
            {
                case GameState.Won:
                    Finish(true);
                    break;
                case GameState.Failed:
                case GameState.Survival:
                    Finish(false);
                    break;
                case GameState.Play:
                    _isFinished = false;
                    MonoSingleton<MissionStatisticsController>.Instance.enabled = true;
                    break;
            }
        }

        private void Finish(bool isWon)
        {
            if (_isFinished)
            {
                return;
            }
            _isFinished = true;
            MonoSingleton<MissionStatisticsController>.Instance.enabled = false;

            AppModel model = MonoSingleton<AppController>.Instance.Model;
            if (_level != null && model != null)
            {
                LevelProperties properties = MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelProperties(_level.SceneName);
                _result = MissionResult.Create(_level, properties, isWon, Mathf.Max(1, model.ShopModel.AvailableMultiplier));
                _result.Apply(model.Wallet, _level, model.Levels);
            }
            if (isWon)
            {
                if (_scene != null)
                {
                    // The level is marked as played to its end under its scene's name, the key that
                    // the start reads for the tutorial.
                    PlayerPrefs.SetInt(_scene.Name, 1);
                }
                DonDestroyMonoSingleton<AnalyticsManager>.Instance.LevelComplete();
            }
            else if (_gameController.Model.State == GameState.Failed)
            {
                DonDestroyMonoSingleton<AnalyticsManager>.Instance.LevelFailed();
            }
            if (OnMissionFinishedEvent != null)
            {
                OnMissionFinishedEvent(_result);
            }
        }
    }
}
