/*
 * Draws a 1x1 texture stretched over the whole screen in OnGUI, tinted with the overlay colour,
 * and animates that colour's alpha through an In, Hold and Out stage machine driven by Update.
 * StartFade records the timings and the starting alpha, enters In, and steps zero time so the
 * first alpha is set at once. Step then advances by each frame's delta, carrying leftover time
 * into the following stages. StopFade jumps straight to None with a clear overlay.
 */
using UnityEngine;

namespace CytaVan.UI.Camera
{
    /// <summary>
    /// A full-screen overlay of one colour over the camera's picture. A fade starts at the alpha of
    /// the colour it is given (0: clear, 1: already covered), covers the screen fully over the fade-in
    /// time, keeps it covered for the hold time, then clears it over the fade-out time.
    /// </summary>
    public class CameraFade : MonoBehaviour
    {
        private enum FadeStage
        {
            None,
            In,
            Hold,
            Out
        }

        [SerializeField] private int _drawDepth = -1000;

        private Texture2D _overlayTexture;
        private Color _overlayColor = new Color(0f, 0f, 0f, 0f);
        private FadeStage _stage = FadeStage.None;
        private float _stageTime;
        private float _startAlpha;
        private float _fadeInTime;
        private float _holdTime;
        private float _fadeOutTime;

        private void Awake()
        {
            _overlayTexture = new Texture2D(1, 1);
        }

        public void StartFade(Color color, float fadeInTime, float holdTime, float fadeOutTime)
        {
            _overlayColor = color;
            _startAlpha = color.a;
            _fadeInTime = fadeInTime;
            _holdTime = holdTime;
            _fadeOutTime = fadeOutTime;
            SetStage(FadeStage.In);
            // With all three times 0, this single call passes through In, Hold and Out and leaves
            // the screen clear.
            Step(0f);
        }

        /// <summary>
        /// Clears the screen at once and ends the fade.
        /// </summary>
        public void StopFade()
        {
            // Update stops calling Step once the stage is None, so nothing else would clear the
            // overlay.
            _overlayColor.a = 0f;
            SetStage(FadeStage.None);
        }

        private void Update()
        {
            if (_stage != FadeStage.None)
            {
                Step(Time.deltaTime);
            }
        }

        private void SetStage(FadeStage stage)
        {
            _stage = stage;
            _stageTime = 0f;
        }

        // Advances the fade by deltaTime, passing through as many stages as that time covers.
        private void Step(float deltaTime)
        {
            _stageTime += deltaTime;
            // Each pass ends a stage whose length the accumulated time has reached and carries the
            // rest into the next stage. Example: fadeIn 1, hold 0.5, time 1.7 in In leaves 0.2
            // into Out.
            while (_stage != FadeStage.None)
            {
                float length = StageLength(_stage);
                if (_stageTime < length)
                {
                    break;
                }
                _stageTime -= length;
                SetStageKeepingTime(NextStage(_stage));
            }

            switch (_stage)
            {
                case FadeStage.In:
                    // Being in In means _stageTime is below _fadeInTime, so the divisor is above
                    // zero. Example: start alpha 0.4, fadeIn 2, time 1 gives 0.7.
                    _overlayColor.a = Mathf.Lerp(_startAlpha, 1f, _stageTime / _fadeInTime);
                    break;
                case FadeStage.Hold:
                    _overlayColor.a = 1f;
                    break;
                case FadeStage.Out:
                    // Out always fades from full cover, whatever the start alpha; halfway through
                    // fadeOutTime the alpha is 0.5.
                    _overlayColor.a = Mathf.Lerp(1f, 0f, _stageTime / _fadeOutTime);
                    break;
                default:
                    _overlayColor.a = 0f;
                    break;
            }
        }

        private void SetStageKeepingTime(FadeStage stage)
        {
            float time = _stageTime;
            SetStage(stage);
            // Restores the leftover time that SetStage zeroed, so time past a stage's end is not
            // lost.
            _stageTime = time;
        }

        private float StageLength(FadeStage stage)
        {
            switch (stage)
            {
                case FadeStage.In:
                    return _fadeInTime;
                case FadeStage.Hold:
                    return _holdTime;
                case FadeStage.Out:
                    return _fadeOutTime;
                default:
                    return 0f;
            }
        }

        private static FadeStage NextStage(FadeStage stage)
        {
            switch (stage)
            {
                case FadeStage.In:
                    return FadeStage.Hold;
                case FadeStage.Hold:
                    return FadeStage.Out;
                default:
                    return FadeStage.None;
            }
        }

        private void OnGUI()
        {
            // Before any fade and after one ends the alpha is 0, so nothing is drawn.
            if (_overlayColor.a <= 0f)
            {
                return;
            }
            // Lower GUI.depth values draw on top, so the default of -1000 puts the overlay in
            // front of GUI drawn with higher depths.
            GUI.depth = _drawDepth;
            GUI.color = _overlayColor;
            GUI.DrawTexture(new Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), _overlayTexture);
        }
    }
}
