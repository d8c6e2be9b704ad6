using System;
using CytaVan.UI;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// A slug button of the HUD: pressing it takes the slug up, letting go of it shoots.
    /// The button's item sends the press and the release here.
    /// </summary>
    public class SlugButtonView : UIView
    {
        public event Action OnUseEvent;
        public event Action OnEndEvent;

        private void OnBtnDown()
        {
            if (OnUseEvent != null)
            {
                OnUseEvent();
            }
        }

        private void OnBtnUp()
        {
            if (OnEndEvent != null)
            {
                OnEndEvent();
            }
        }
    }
}
