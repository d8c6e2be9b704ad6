/*
 * Upgrade panel with three sub-views: the upgrade offer, a max-level marker and a locked marker.
 * SetUpgrade picks either the offer or the max marker and hides the locked marker. SetLocked hides
 * both of the first two and shows the locked marker.
 */
using UnityEngine;

namespace Mivezo.UI.Shops.PaymentStates
{
  public class UpgradePaymentState : AbstractPaymentState
  {
    [SerializeField]
    private GameObject _maxUpgradeRoot;

    [SerializeField]
    private GameObject _upgradeRoot;

    [SerializeField]
    private GameObject _lockedRoot;
    public bool IsMax;

    public void SetUpgrade(bool isMax)
    {
      this.IsMax = isMax;
      if (_maxUpgradeRoot != null)
        _maxUpgradeRoot.SetActive(isMax);
      this._upgradeRoot.SetActive(!isMax);
      // The BoxCollider on this object is disabled at max level and enabled again when isMax is
      // false.
      BoxCollider component = this.GetComponent<BoxCollider>();
      if (component != null)
        component.enabled = !isMax;
      if (!(_lockedRoot != null))
        return;
      _lockedRoot.SetActive(false);
    }

    /// <summary>
    /// Leaves IsMax and the collider at whatever SetUpgrade last set.
    /// </summary>
    public void SetLocked()
    {
      this._upgradeRoot.SetActive(false);
      if (_maxUpgradeRoot != null)
        _maxUpgradeRoot.SetActive(false);
      if (!(_lockedRoot != null))
        return;
      _lockedRoot.SetActive(true);
    }

    public void SetLockedText(string text)
    {
      if (!(_lockedRoot != null))
        return;
      // Writes to the first TextMesh found under the locked root. It does not change whether that
      // root is shown.
      _lockedRoot.GetComponentInChildren<TextMesh>().text = text;
    }
  }
}
