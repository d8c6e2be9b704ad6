/*
 * Buy variant of the payment panel that inherits showing, hiding and price display from the base.
 */
namespace Mivezo.UI.Shops.PaymentStates
{
  public class BuyPaymentState : AbstractPaymentState
  {
    public void SetSaleActive(bool isActive)
    {
    }

    public void SetGlowAnimation(bool isActive)
    {
    }
  }
}
