using UnityEngine;

namespace Mivezo.UI.MapMenu
{
    /// <summary>
    /// Slides the texture of a map path along the path while enabled, so an open path seems to move
    /// towards the level it leads to. Disabled, the path stands still where it stopped.
    /// </summary>
    public class AnimateMoveShader : MonoBehaviour
    {
        [SerializeField]
        private Vector2 _speed = new Vector2(-0.5f, 0f);

        private Renderer _renderer;
        private Vector2 _offset;

        private void Awake()
        {
            _renderer = GetComponent<Renderer>();
        }

        private void Update()
        {
            if (_renderer == null || _renderer.material == null)
            {
                return;
            }
            // The offset wraps at 1, where the texture repeats.
            _offset += _speed * Time.deltaTime;
            _offset.x = Mathf.Repeat(_offset.x, 1f);
            _offset.y = Mathf.Repeat(_offset.y, 1f);
            _renderer.material.mainTextureOffset = _offset;
        }
    }
}
