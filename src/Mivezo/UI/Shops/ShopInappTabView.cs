/*
 * A shop screen view that turns button clicks into events for its controller. Each tab button
 * raises OnTabEvent with the type of the tab controller to show, and the back, gifts, start and
 * free-bonus buttons raise their own parameterless events. Every raise is guarded by a null check,
 * so a click with no subscriber does nothing.
 */
using System;

using CytaVan;
using CytaVan.Core;
using CytaVan.Domain.Langs;
using CytaVan.UI;

using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.UI.Shops {
	public class ShopInappTabView : UIView {

		#region Variables
        [SerializeField]
        private FreeBonusButton _freeBonusBtn;
        [SerializeField]
        GameObject _panelBackAndroid, _panelBackOther;
		#endregion //Variables

		#region Properties
        /// <summary>
        /// Exposes the serialized free bonus button so other code can reach it without holding its
        /// own reference.
        /// </summary>
        public FreeBonusButton FreeBonustBtn { get { return _freeBonusBtn; } }
		#endregion Properties

		#region Events

		public event Action OnBackEvent;
		public event Action OnGiftsEvent;
		public event Action OnPlayEvent;
        public event Action OnBtnFreeBonusEvent;
        public event Action<Type> OnTabEvent;
		#endregion Events

		#region Unior API

		protected override void OnStart () {
			base.OnStart ();

            // Always shows the Android back panel and hides the other one, whatever the platform.
            _panelBackAndroid.SetActive(true);
            _panelBackOther.SetActive(false);
		}

		#endregion

		#region Click callbacks

		void OnBtnBackClick () {
			if (OnBackEvent != null) {
				OnBackEvent ();
			}
		}

		void OnBtnGiftsClick () {
            if (OnGiftsEvent != null) {
				OnGiftsEvent ();
			}
		}

		/// <summary>
		/// The type passed here must be the concrete class of a tab, because the controller matches
		/// tabs by exact runtime type and falls back to its first tab otherwise.
		/// </summary>
		void OnBtnPreviewClick () {
			if (OnTabEvent != null) {
				OnTabEvent (typeof (EliPreviewTabController));
			}
		}

		void OnBtnWeaponClick () {
            if (OnTabEvent != null) {
                OnTabEvent(typeof(BlastersTabController));
			}
		}

		void OnBtnSlugsClick () {
            if (OnTabEvent != null) {
                OnTabEvent(typeof(SlugsTabController));
			}
		}

		void OnBtnArmorClick () {
			if (OnTabEvent != null) {
				OnTabEvent (typeof (ArmorsTabController));
			}
		}

		void OnBtnAssistantsClick () {
            if (OnTabEvent != null) {
                OnTabEvent(typeof(AssistantsTabController));
			}
		}

		void OnBtnBoostsClick () {
            if (OnTabEvent != null) {
                OnTabEvent(typeof(BoostsTabController));
			}
		}

		void OnBtnFoesClick () {
			if (OnTabEvent != null) {
				OnTabEvent (typeof (FoesTabController));
			}
		}

		void OnBtnRecommendedClick () {
		}

		void OnBtnStartClick () {
			if (OnPlayEvent != null) {
				OnPlayEvent ();
			}
		}

        void OnBtnFreeBonus()
        {
            if (OnBtnFreeBonusEvent != null) {
                OnBtnFreeBonusEvent();
            }
        }

		#endregion //Click callbacks

    }
}
