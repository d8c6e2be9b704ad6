/*
 * Sits between the payment panel's view and its owner: SetSate stores the state and passes it to
 * the view, and a click from the view becomes a buy, recover or upgrade event chosen by the stored
 * state. The view's click is subscribed only while the component is enabled.
 */
using System;
using CytaVan.UI;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// Keeps the payment button's state and turns a click into the event of that state: buy,
    /// recover (by currency or by ad) or upgrade. A maxed, locked or hidden button raises nothing.
    /// </summary>
    public class PaymentButtonController : UIController<PaymentButtonView>
    {
        /// <summary>
        /// Starts hidden, so a click before the first SetSate raises nothing.
        /// </summary>
        private PaymentButtonState _state = PaymentButtonState.Hide;

        public event Action OnBuyEvent;
        public event Action OnRecoverEvent;
        public event Action OnUpgradeEvent;

        public PaymentButtonState State
        {
            get { return _state; }
        }

        /// <summary>
        /// The stored state and the view's panel come from the same call, so OnClick reads the
        /// state the player sees.
        /// </summary>
        public void SetSate(PaymentButtonState state)
        {
            _state = state;
            View.SetState(state);
        }

        protected override void _OnEnable()
        {
            View.OnClickEvent += OnClick;
        }

        protected override void _OnDisable()
        {
            View.OnClickEvent -= OnClick;
        }

        private void OnClick()
        {
            switch (_state)
            {
                case PaymentButtonState.Buy:
                    if (OnBuyEvent != null)
                    {
                        OnBuyEvent();
                    }
                    break;

                case PaymentButtonState.Recover:
                // RecoverByAd raises the same event as Recover; a listener tells them apart by
                // State.
                case PaymentButtonState.RecoverByAd:
                    if (OnRecoverEvent != null)
                    {
                        OnRecoverEvent();
                    }
                    break;

                case PaymentButtonState.LevelDefault:
                case PaymentButtonState.Level1:
                case PaymentButtonState.Level2:
                case PaymentButtonState.Level3:
                case PaymentButtonState.Level4:
                    if (OnUpgradeEvent != null)
                    {
                        OnUpgradeEvent();
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
