using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Game.Units;
using Mivezo.Multiplayer.Events;
using Mivezo.UI.Game;
using UnityEngine;

namespace Mivezo.Multiplayer
{
    /// <summary>
    /// The duel of two players: it starts when the master says, on the network clock, and lasts its
    /// duration. It ends when a fighter dies or time runs out, the result coming from both players' scores
    /// (the health each has left), or when the foe leaves, which wins it for the one who stays. The game
    /// model, the wallet and the result's view are told.
    /// </summary>
    public class GamemodeDuel : Gamemode
    {
        [SerializeField]
        private float _duration = 120f;

        [SerializeField]
        private GameObject _winView;

        [SerializeField]
        private GameObject _loseView;

        [SerializeField]
        private GameObject _drawView;

        private bool _isStarted;
        private bool _isFinished;
        private double _startTime;
        private GameController _gameController;

        /// <summary>
        /// The duel's seconds left: all of them until the start, none after the end.
        /// </summary>
        public float TimeLeft
        {
            get
            {
                if (!_isStarted)
                {
                    return _duration;
                }
                return Mathf.Clamp((float)(_startTime + _duration - PhotonNetwork.time), 0f, _duration);
            }
        }

        /// <summary>
        /// The higher score wins; equal scores are a draw.
        /// </summary>
        public static DuelResult GetResult(float playerScore, float foeScore)
        {
            if (playerScore > foeScore)
            {
                return DuelResult.Won;
            }
            return playerScore < foeScore ? DuelResult.Lost : DuelResult.Draw;
        }

        private static float GetScore(Unit fighter)
        {
            return fighter != null ? Mathf.Max(0f, fighter.Health) : 0f;
        }

        private void Start()
        {
            _gameController = FindObjectOfType<GameController>();
            NetworkEventsDispatcher.OnDuelStartEvent += OnDuelStart;
            NetworkEventsDispatcher dispatcher = NetworkEventsDispatcher.Instance;
            if (dispatcher != null && dispatcher.IsDuelStarted)
            {
                OnDuelStart(dispatcher.DuelStartTime);
            }
        }

        private void OnDestroy()
        {
            NetworkEventsDispatcher.OnDuelStartEvent -= OnDuelStart;
        }

        private void OnDuelStart(double startTime)
        {
            _startTime = startTime;
            _isStarted = true;
        }

        private void Update()
        {
            if (!_isStarted || _isFinished || PhotonNetwork.time < _startTime || _gameController == null)
            {
                return;
            }
            Unit player = _gameController.Model.Eli;
            Unit foe = _gameController.Model.Boss;
            bool fighterDown = (player != null && player.IsDead()) || (foe != null && foe.IsDead());
            if (fighterDown || TimeLeft <= 0f)
            {
                Finish(GetResult(GetScore(player), GetScore(foe)));
            }
        }

        public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            if (_isStarted && !_isFinished)
            {
                Finish(DuelResult.Won);
            }
        }

        private void Finish(DuelResult result)
        {
            _isFinished = true;
            if (_gameController != null)
            {
                _gameController.OnFinishGame(result == DuelResult.Won);
            }
            GiveRewards(result == DuelResult.Won);
            GameObject view = result == DuelResult.Won ? _winView : result == DuelResult.Lost ? _loseView : _drawView;
            if (view != null)
            {
                view.SetActive(true);
            }
        }

        /// <summary>
        /// A win gives the map's rewards times the shop's multiplier; a loss or a draw gives its fail rewards.
        /// </summary>
        private static void GiveRewards(bool won)
        {
            AppController app = MonoSingleton<AppController>.Instance;
            LevelItem level = app.GetCurrentGameLevel();
            if (app.Model == null || level == null)
            {
                return;
            }
            LevelProperties properties = MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelProperties(level.SceneName);
            int multiplier = won ? app.Model.ShopModel.AvailableMultiplier : 1;
            app.Model.Wallet.Gold += (int)((won ? properties.realMainObjectiveGoldReward : properties.realMainObjectiveFailGoldReward) * multiplier);
            app.Model.Wallet.Gems += (int)((won ? properties.realMainObjectiveGemsReward : properties.realMainObjectiveFailGemsReward) * multiplier);
        }
    }
}
