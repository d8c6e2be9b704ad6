namespace Mivezo.UI.Popup
{
    using CytaVan.UI;

    /// <summary>
    /// The shop's gifts popup, opened from the shop's gifts button; Close hides it.
    /// </summary>
    public class PopupGiftsView : PopupView
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }
    }
}
