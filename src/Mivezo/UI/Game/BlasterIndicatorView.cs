/*
 * Renders the calldown state on the HUD: while progress lies strictly between 0 and 1 it shows the
 * progress bar and dims the button sprites, and otherwise it hides the bar and restores full
 * opacity.
 */
using CytaVan.UI;
using UnityEngine;
namespace Mivezo.UI.Game
{
    internal class BlasterIndicatorView : UIView
    {
        public const float SlugDisabledButtonAlpha = 0.334f;
        [SerializeField]
        private tk2dUIProgressBar _calldownProgress;
        [SerializeField]
        private tk2dBaseSprite[] _buttonElements;

        public void SetCalldownProgress(float value)
        {
            // The endpoints 0 and 1 count as idle, so the controller's 0 hides the bar, and the
            // else branch resets only while the bar is still active.
            if (0 < value && value < 1)
            {
                SetButtonTransparency(SlugDisabledButtonAlpha);
                _calldownProgress.gameObject.SetActive(true);
                _calldownProgress.Value = value;
            }
            else if (_calldownProgress.gameObject.activeSelf)
            {
                SetButtonTransparency(1f);
                _calldownProgress.gameObject.SetActive(false);
            }
        }

        private void SetButtonTransparency(float value)
        {
            foreach (var element in _buttonElements)
            {
                var currentColor = element.color;
                // The color is copied out, changed and written back so that only alpha changes and
                // each sprite keeps its RGB.
                currentColor.a = value;
                element.color = currentColor;
            }
        }
    }
}
