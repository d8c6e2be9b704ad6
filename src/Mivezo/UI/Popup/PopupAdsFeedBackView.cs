using CytaVan.UI;

namespace Mivezo.UI.Popup
{
    /// <summary>
    /// Tells the player about the ad that was just watched; it starts hidden and its button closes it.
    /// </summary>
    public class PopupAdsFeedBackView : PopupView
    {
        protected override void OnStart()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Called by name from the close button.
        /// </summary>
        private void OnBtnCloseClick()
        {
            Close();
        }
    }
}
