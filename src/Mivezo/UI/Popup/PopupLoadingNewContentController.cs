/*
 * Hides the new-content popup after a decline or accept. Each handler runs the given callback when
 * it is non-null and hides the view afterwards, so the callback still sees the view active.
 */
namespace Mivezo.UI.Popup
{
    using UnityEngine;
    using CytaVan.UI;
    using CytaVan.Core;
    using Mivezo.Event;
    using System;
    using CytaVan.IO;
    using Mivezo.Configuration;
    using CytaVan.Social;
    using Mivezo.Domain.App.Settings;

    public class PopupLoadingNewContentController : UIController<PopupLoadingNewContentView>
    {
        private void OnDecline(Action action)
        {
            if(action != null)
            {
                action();
            }

            View.gameObject.SetActive(false);
        }

        private void OnAccept(Action action)
        {
            if(action != null)
            {
                action();
            }

            View.gameObject.SetActive(false);
        }
    }
}
