/*
 * Base component for a shop payment panel. Show and Hide switch one root object on or off, and
 * SetPrice makes one of four currency buttons visible and writes the price into that currency's
 * label. Subclasses layer extra views over this. Each toggle first checks activeSelf, so SetActive
 * only runs when the state really changes. A missing root link or a missing link to the chosen
 * button is logged in red rather than thrown.
 */
using UnityEngine;

namespace Mivezo.UI.Shops.PaymentStates
{
  public abstract class AbstractPaymentState : MonoBehaviour
  {
    /// <summary>
    /// The panel root that Show and Hide toggle. Nothing else in the class touches it.
    /// </summary>
    [SerializeField]
    private GameObject _rootObject;

    [SerializeField]
    protected TextMesh _title;

    [SerializeField]
    protected GameObject _coinsButton;

    [SerializeField]
    protected GameObject _moneyButton;

    [SerializeField]
    protected GameObject _gemsButton;

    [SerializeField]
    protected GameObject _adsButton;

    /// <summary>
    /// Price labels for the coins, money and gems buttons. The ads button has no price label.
    /// </summary>
    [SerializeField]
    protected TextMesh _priceCoins;

    [SerializeField]
    protected TextMesh _priceMoney;

    [SerializeField]
    protected TextMesh _priceGems;

    /// <summary>
    /// Virtual so that subclasses can run their own view setup after the root is shown, as the
    /// recover panel does.
    /// </summary>
    public virtual void Show()
    {
      if (_rootObject != null)
      {
        if (!_rootObject.activeSelf)
          _rootObject.SetActive(true);
      }
      else
        Debug.Log("<color=red>Link to _rootObject of AbstractPaymentState is null, FIX IT</Color>");
    }

    public virtual void Hide()
    {
      if (_rootObject != null)
      {
        if (_rootObject.activeSelf)
          _rootObject.SetActive(false);
      }
      else
        Debug.Log("<color=red>Link to _rootObject of AbstractPaymentState is null, FIX IT</Color>");
    }

    /// <summary>
    /// Works like a radio group: the other three buttons are hidden first, then the chosen one is
    /// shown. For example, Money hides the coins, gems and ads buttons, shows the money button and
    /// writes price into _priceMoney. Null buttons are skipped silently while hiding and logged
    /// only when they are the one to show. A value outside the four cases changes nothing.
    /// </summary>
    public virtual void SetPrice(PaymentButtonCurrency currency, string price)
    {
      switch (currency)
      {
        case PaymentButtonCurrency.Coins:
          if (_moneyButton != null && _moneyButton.activeSelf)
            _moneyButton.SetActive(false);
          if (_gemsButton != null && _gemsButton.activeSelf)
            _gemsButton.SetActive(false);
          if (_adsButton != null && _adsButton.activeSelf)
            _adsButton.SetActive(false);
          if (_coinsButton != null)
          {
            if (!_coinsButton.activeSelf)
              _coinsButton.SetActive(true);
          }
          else
            Debug.Log("<color=red>Link to _coinsButton of AbstractPaymentState is null, FIX IT</Color>");
          _priceCoins.text = price;
          break;
        case PaymentButtonCurrency.Money:
          if (_coinsButton != null && _coinsButton.activeSelf)
            _coinsButton.SetActive(false);
          if (_gemsButton != null && _gemsButton.activeSelf)
            _gemsButton.SetActive(false);
          if (_adsButton != null && _adsButton.activeSelf)
            _adsButton.SetActive(false);
          if (_moneyButton != null)
          {
            if (!_moneyButton.activeSelf)
              _moneyButton.SetActive(true);
          }
          else
            Debug.Log("<color=red>Link to _moneyButton of AbstractPaymentState is null, FIX IT</Color>");
          _priceMoney.text = price;
          break;
        case PaymentButtonCurrency.Gems:
          if (_coinsButton != null && _coinsButton.activeSelf)
            _coinsButton.SetActive(false);
          if (_moneyButton != null && _moneyButton.activeSelf)
            _moneyButton.SetActive(false);
          if (_adsButton != null && _adsButton.activeSelf)
            _adsButton.SetActive(false);
          if (_gemsButton != null)
          {
            if (!_gemsButton.activeSelf)
              _gemsButton.SetActive(true);
          }
          else
            Debug.Log("<color=red>Link to _gemsButton of AbstractPaymentState is null, FIX IT</Color>");
          _priceGems.text = price;
          break;
        case PaymentButtonCurrency.Ads:
          if (_coinsButton != null && _coinsButton.activeSelf)
            _coinsButton.SetActive(false);
          if (_moneyButton != null && _moneyButton.activeSelf)
            _moneyButton.SetActive(false);
          if (_gemsButton != null && _gemsButton.activeSelf)
            _gemsButton.SetActive(false);
          if (_adsButton != null)
          {
            if (!_adsButton.activeSelf)
              _adsButton.SetActive(true);
          }
          else
            Debug.Log("<color=red>Link to _adsButton of AbstractPaymentState is null, FIX IT</Color>");
          // Ads has no price label, so the price argument is not used in this case.
          break;
      }
    }

    /// <summary>
    /// Calls ResetScale on the tk2dButton of every assigned button, whether or not it is currently
    /// shown. Unassigned buttons are skipped.
    /// </summary>
    public void ResetButtonsScale()
    {
      if (_coinsButton != null)
        _coinsButton.GetComponent<tk2dButton>().ResetScale();
      if (_moneyButton != null)
        _moneyButton.GetComponent<tk2dButton>().ResetScale();
      if (_gemsButton != null)
        _gemsButton.GetComponent<tk2dButton>().ResetScale();
      if (_adsButton == null)
        return;
      _adsButton.GetComponent<tk2dButton>().ResetScale();
    }
  }
}
