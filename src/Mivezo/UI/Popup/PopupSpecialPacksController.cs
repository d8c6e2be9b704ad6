/*
 * Offers accept and decline handlers that each run an optional callback and then hide the special
 * packs view; the two behave identically.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.UI;
    using Mivezo.UI.Shops;

    using System;

    using UnityEngine;

    public class PopupSpecialPacksController : UIController<PopupSpecialPacksView>
    {

        private void OnDecline(Action action)
        {
            if (action != null)
            {
                action();
            }
            View.Hide();
        }

        private void OnAccept(Action action)
        {
            if (action != null)
            {
                action();
            }
            View.Hide();
        }
    }
}
