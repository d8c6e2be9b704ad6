/*
 * Shows at most one of three payment panels for a PaymentButtonState and forwards price and click
 * to them. SetState picks the panel through ShowOnly and sets its look, SetPrice then writes into
 * whichever panel is current, and the click is raised as OnClickEvent for PaymentButtonController.
 * Panels left unassigned are skipped.
 */
using System;
using CytaVan.UI;
using Mivezo.UI.Shops.PaymentStates;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The payment panel of an item: one of its three states (buy, recover, upgrade) is shown at a
    /// time, and the shown state carries the price button.
    /// </summary>
    public class PaymentButtonView : UIView
    {
        [SerializeField]
        private BuyPaymentState _buyState = null;

        [SerializeField]
        private RecoverPaymentState _recoverState = null;

        [SerializeField]
        private UpgradePaymentState _upgradeState = null;

        /// <summary>
        /// Set only by ShowOnly; call SetPrice after SetState, or the price lands on the panel
        /// shown before.
        /// </summary>
        private AbstractPaymentState _currentState;

        public event Action OnClickEvent;

        /// <summary>
        /// The state shown now; null while hidden.
        /// </summary>
        public AbstractPaymentState CurrentState
        {
            get { return _currentState; }
        }

        public void SetState(PaymentButtonState state)
        {
            switch (state)
            {
                case PaymentButtonState.Buy:
                    ShowOnly(_buyState);
                    break;

                case PaymentButtonState.Recover:
                    ShowOnly(_recoverState);
                    break;

                // Ad recovery reuses the recover panel, switched to its ad look after it is shown.
                case PaymentButtonState.RecoverByAd:
                    ShowOnly(_recoverState);
                    if (_recoverState != null)
                    {
                        _recoverState.SetAdView();
                    }
                    break;

                // All six level states share the upgrade panel; Level2 shows it as upgradable,
                // Level5 as maxed.
                case PaymentButtonState.LevelDefault:
                case PaymentButtonState.Level1:
                case PaymentButtonState.Level2:
                case PaymentButtonState.Level3:
                case PaymentButtonState.Level4:
                case PaymentButtonState.Level5:
                    ShowOnly(_upgradeState);
                    if (_upgradeState != null)
                    {
                        // Level5 is the last level: the panel shows the maxed-out marker.
                        _upgradeState.SetUpgrade(state == PaymentButtonState.Level5);
                    }
                    break;

                // A locked upgrade also uses the upgrade panel, in its locked look.
                case PaymentButtonState.UpgradeLocked:
                    ShowOnly(_upgradeState);
                    if (_upgradeState != null)
                    {
                        _upgradeState.SetLocked();
                    }
                    break;

                // Hide, and any value not listed, hides every panel and clears the current one.
                default:
                    ShowOnly(null);
                    break;
            }
        }

        /// <summary>
        /// Sets the price on the state shown now; while hidden there is no button to carry it.
        /// </summary>
        public void SetPrice(PaymentButtonCurrency currency, string price)
        {
            if (_currentState != null)
            {
                _currentState.SetPrice(currency, price);
            }
        }

        /// <summary>
        /// Written to the upgrade panel even when another panel, or none, is shown.
        /// </summary>
        public void SetLockedText(string text)
        {
            if (_upgradeState != null)
            {
                _upgradeState.SetLockedText(text);
            }
        }

        /// <summary>
        /// Hides each panel other than the one given, never the given one itself, so showing the
        /// current panel again does not hide it; null hides all three.
        /// </summary>
        private void ShowOnly(AbstractPaymentState state)
        {
            HideState(_buyState, state);
            HideState(_recoverState, state);
            HideState(_upgradeState, state);

            _currentState = state;

            if (state != null)
            {
                state.Show();
            }
        }

        private static void HideState(AbstractPaymentState state, AbstractPaymentState shown)
        {
            if (state != null && state != shown)
            {
                state.Hide();
            }
        }

        /// <summary>
        /// The view only raises the click; PaymentButtonController decides by its state what the
        /// click means.
        /// </summary>
        private void OnBtnPaymentClick()
        {
            if (OnClickEvent != null)
            {
                OnClickEvent();
            }
        }
    }
}
