/*
 * View for the tutorial check-out popup: it starts hidden, Close fires and then clears its close
 * listeners before hiding, and the survival and arena buttons only raise events for the
 * controller.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.Core;
    using CytaVan.UI;

    using Mivezo.Domain.Game.UI;
    using Mivezo.Scene;
    using Mivezo.Scene.Game;


    using UnityEngine;

    public class PopupTutorialCheckOutView : PopupView
    {
        public event System.Action OnCloseEvent;
        public event System.Action OnArenaEvent;
        public event System.Action OnSurvivalEvent;

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        public void OnBtnCloseClick()
        {
            Close();
        }

        protected override void OnStart()
        {
            gameObject.SetActive(false);
        }

        public override void Close()
        {
            if (OnCloseEvent != null)
            {
                OnCloseEvent();
            }

            // One-shot: listeners must subscribe again after each close.
            OnCloseEvent = null;

            gameObject.SetActive(false);
        }

        private void OnBtnSurvivalClick()
        {
            if (OnSurvivalEvent != null)
                OnSurvivalEvent();
        }

        /// <summary>
        /// Raises OnArenaEvent, which the controller answers by looking up the arena tutorial
        /// level.
        /// </summary>
        private void OnMapArenaClick()
        {
            if (OnArenaEvent != null)
                OnArenaEvent();
        }
    }
}
