/*
 * Recover panel that swaps between the normal title and a free title. Show always restores the
 * normal title, so SetAdView must be called after Show to take effect.
 */
using UnityEngine;

namespace Mivezo.UI.Shops.PaymentStates
{
  public class RecoverPaymentState : AbstractPaymentState
  {
    [SerializeField]
    private TextMesh _freeTitle;

    public override void Show()
    {
      base.Show();
      this.SetDefaultView();
    }

    /// <summary>
    /// Shows the free title and hides the normal one. Either title may be unassigned.
    /// </summary>
    public void SetAdView()
    {
      if (_freeTitle != null && !_freeTitle.gameObject.activeSelf)
        _freeTitle.gameObject.SetActive(true);
      if (_title == null || !_title.gameObject.activeSelf)
        return;
      _title.gameObject.SetActive(false);
    }

    public void SetDefaultView()
    {
      if (_freeTitle != null && _freeTitle.gameObject.activeSelf)
        _freeTitle.gameObject.SetActive(false);
      if (_title == null || _title.gameObject.activeSelf)
        return;
      _title.gameObject.SetActive(true);
    }
  }
}
