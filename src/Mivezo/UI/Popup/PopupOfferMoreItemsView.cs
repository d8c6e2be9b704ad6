/*
 * Adds nothing to its base; all behaviour comes from PopupGuideAnnouncementView.
 */
namespace Mivezo.UI.Popup
{
    using Mivezo.Configuration;
    using Mivezo.Domain.Shops;

    using UnityEngine;


    public class PopupOfferMoreItemsView : PopupGuideAnnouncementView
    {
    }
}
