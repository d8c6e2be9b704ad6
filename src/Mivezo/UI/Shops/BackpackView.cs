/*
 * Turns private button click handlers into C# events that BackpackController subscribes to, and
 * skips each raise when no handler is attached. The recommended/special-packs control is a single
 * toggle, tracked by isRecommended, that raises one of two events.
 */
using CytaVan.UI;
using System;
using UnityEngine;

namespace Mivezo.UI.Shops
{
	public class BackpackView : UIView 
	{
		#region Events
		public event Action OnBackEvent;
        public event Action OnEquipEvent;
		public event Action OnPlayEvent; 
		public event Action OnStartEvent;

        public event Action OnRecommendedEvent;
        public event Action OnSpecialPacksEvent;

		public event Action OnGameServiceEvent;
		#endregion

        /// <summary>
        /// Starts true because the recommended list is shown first. The first click flips it to
        /// false and raises OnSpecialPacksEvent, and the second click flips it back and raises
        /// OnRecommendedEvent.
        /// </summary>
        private bool isRecommended = true;

        private void OnBtnBackClick()
        {
            if (OnBackEvent != null)
                OnBackEvent();
        }

        private void OnBtnEquipClick()
        {
            if (OnEquipEvent != null)
                OnEquipEvent();
        }

        private void OnBtnStartClick()
        {
            if (OnStartEvent != null)
                OnStartEvent();
        }

        private void OnBtnRecommendedClick()
        {
            isRecommended = !isRecommended;

            if (isRecommended)
            {
                if (OnRecommendedEvent != null)
                    OnRecommendedEvent();
            }
            else
            {
                if (OnSpecialPacksEvent != null)
                    OnSpecialPacksEvent();
            }
        }

        private void OnBtnGameServiceClick()
        {
            if (OnGameServiceEvent != null)
                OnGameServiceEvent();
        }
	}
}
