using UnityEngine;

namespace CytaVan.UI.Camera
{
    /// <summary>
    /// A colour laid over the camera's picture: StartFade brings it from the given colour to opaque
    /// over the fade-in time, keeps it for the hold time, and takes it away over the fade-out time;
    /// StopFade takes it away at once.
    /// </summary>
    public class CameraFade : MonoBehaviour
    {
        private Color _color = new Color(0f, 0f, 0f, 0f);
        private float _startAlpha;
        private float _fadeIn;
        private float _hold;
        private float _fadeOut;
        private float _elapsed;
        private bool _isFading;

        /// <summary>
        /// The overlay's colour now; transparent when there is none.
        /// </summary>
        public Color Color
        {
            get { return _color; }
        }

        public bool IsFading
        {
            get { return _isFading; }
        }

        public void StartFade(Color color, float fadeIn, float hold, float fadeOut)
        {
            _color = color;
            _startAlpha = color.a;
            _fadeIn = fadeIn;
            _hold = hold;
            _fadeOut = fadeOut;
            _elapsed = 0f;
            _isFading = true;
            Apply();
        }

        public void StopFade()
        {
            _isFading = false;
            _color.a = 0f;
        }

        private void Update()
        {
            if (!_isFading)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            Apply();
        }

        private void Apply()
        {
            float t = _elapsed;
            if (t < _fadeIn)
            {
                _color.a = Mathf.Lerp(_startAlpha, 1f, t / _fadeIn);
                return;
            }
            t -= _fadeIn;
            if (t < _hold)
            {
                _color.a = 1f;
                return;
            }
            t -= _hold;
            if (t < _fadeOut)
            {
                _color.a = Mathf.Lerp(1f, 0f, t / _fadeOut);
                return;
            }
            StopFade();
        }
    }
}
