/*
 * Popup showing controller help, opened whenever InputManager raises its show-help event. It
 * subscribes when it starts, then hides itself, and on release it unsubscribes only if the
 * InputManager singleton is still alive. Close hides the popup and runs the popupClose callback
 * once before clearing it.
 */
using CytaVan.Core;
using CytaVan.Core.Input;
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Popup
{
    public class PopupTvOSManualView : PopupView
    {
        public System.Action popupClose;


        [SerializeField]
        private GameObject _arenaControls;

        [SerializeField]
        private GameObject _campaignControls;

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();

            // Skipped when the InputManager is no longer alive, so Instance is not accessed then.
            if (DonDestroyMonoSingleton<InputManager>.IsAlive)
            {
                DonDestroyMonoSingleton<InputManager>.Instance.OnShowHelpForControllerEvent -= ShowHelp;
            }
        }

        protected override void OnStart()
        {
            DonDestroyMonoSingleton<InputManager>.Instance.OnShowHelpForControllerEvent += ShowHelp;

            gameObject.SetActive(false);
        }

        public void ShowHelp()
        {
            Debug.Log("PopupTvOSManualView::ShowHelp");

            gameObject.SetActive(true);
        }

        public override void Close()
        {
            gameObject.SetActive(false);

            if (popupClose != null)
            {
                popupClose();
            }

            popupClose = null;
        }
    }
}
