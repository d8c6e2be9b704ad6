/*
 * Adds duel player names and a countdown to the in-game view. The names are filled in when
 * PlayerManager reports the duel pair, and the timer reads the current duel game mode each frame.
 */
using UnityEngine;
using Mivezo.Multiplayer;

namespace Mivezo.UI.Multiplayer.Game
{
    public class InGameMpView : Mivezo.UI.Game.InGameView
    {
        [SerializeField] private TextMesh _playerName;
        [SerializeField] private TextMesh _enemyName;
        [SerializeField] private TextMesh _timer;

        private GamemodeDuel _gamemodeDuel;
        
        protected override void OnStart()
        {
            base.OnStart();

            // Null when the current mode is not a duel, which makes Update do nothing.
            _gamemodeDuel = GamemodeManager.CurrentGamemode as GamemodeDuel;
            Mivezo.Game.Units.Player.PlayerManager.OnDuel((player, enemy) =>
            {
                _playerName.text = PhotonNetwork.player.name;
                _enemyName.text = enemy.NetworkRoot.photonView.owner.name;
            });
        }

        private void Update()
        {
            if (_gamemodeDuel != null)
            {
                // Truncates the remaining time, so 125.7 seconds shows as 02:05.
                int timeInSeconds = (int)_gamemodeDuel.TimeLeft;
                
                var seconds = timeInSeconds % 60;
                var mins = timeInSeconds / 60;
                
                _timer.text  = string.Format("{0:00}:{1:00}", mins, seconds);
            }
        }
    }
}
