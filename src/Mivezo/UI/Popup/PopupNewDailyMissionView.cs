/*
 * The daily mission popup's view; Close only invokes the closeEvent callback, if one is set, and
 * leaves hiding to whoever assigned it.
 */
namespace Mivezo.UI.Popup
{
    using UnityEngine;

    using CytaVan.UI;
    using System;

    public class PopupNewDailyMissionView : PopupView
    {
        public Action closeEvent;

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);
        }

        public override void Close()
        {
            if (closeEvent != null)
                closeEvent();
        }
    }
}
