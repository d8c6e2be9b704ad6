/*
 * Hides the waypoint's arrow and sphere renderers while a cut scene plays and shows them again
 * when it stops. It does this by listening to the first GameController found in the scene at
 * Awake.
 */
using UnityEngine;

namespace Mivezo.UI.Game.Camera
{
    public class PlayerWaypoint : MonoBehaviour
    {
        [SerializeField]
        private Renderer _arrow;
        [SerializeField]
        private Renderer _sphere;

        private GameController _gameController;

        private void Awake()
        {
            _gameController = Object.FindObjectOfType<GameController>();
            // Without a GameController, the renderers are never toggled.
            if(_gameController != null)
            {
                _gameController.OnPlayCutSceneEvent += OnPlayCutScene;
            }
        }

        private void OnPlayCutScene(bool isPlaying)
        {
            _arrow.enabled = !isPlaying;
            _sphere.enabled = !isPlaying;
        }
    }
}
