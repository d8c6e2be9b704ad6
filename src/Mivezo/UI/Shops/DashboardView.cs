/*
 * Drives the shop dashboard card for one item. It is a base view whose subclasses answer virtual
 * questions: locked, bought, equipped, recovered, upgradeable, prices and level. The view turns
 * those answers into the status objects, force-rate panels, buttons, badges and color scheme that
 * are shown. On Awake it caches the authored label colors and progress-bar sprite ids, localizes
 * title and description, subscribes to the model's MissionSetting and refreshes the category
 * badges; OnReleaseResource unsubscribes. Each Recalculate method reads the virtuals again, but
 * RecalculateStatus and RecalculateButtons both write the ready marker, so the one called last
 * decides it. A static flag shared by all dashboards records whether the info tab is closed.
 */
using System;
using Mivezo.Domain.Game.UI;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    using CytaVan.Core;
    using CytaVan.Domain.Observer;
    using CytaVan.UI;
    using Mivezo.App;
    using Mivezo.Domain.App.Settings;
    using Mivezo.Domain.Shops;
    using Mivezo.Scene.Game;

    /// <summary>
    /// Serializable so Unity can assign its three references in the Inspector; it groups a parent
    /// object with a next-level label and its shadow copy.
    /// </summary>
    [Serializable]
    public class NextUpgradeLevel
    {
        public GameObject parent = null;

        public TextMesh nextLevel = null;

        public TextMesh shadowNextLevel = null;
    }

    public abstract class ItemDashboardView : UIView, IObserver
    {
        /// <summary>
        /// Color used for all labels when object is locked
        /// </summary>
        public static readonly Color LockedLabelItemsColor = new Color32(120, 120, 120, 255);

        /// <summary>
        /// Label color for every scheme that is neither Default nor Locked; SetLabelsColorScheme
        /// applies it to the Upgrade scheme as well as Recovery.
        /// </summary>
        public static readonly Color RecoveryLabelColor = new Color32(255, 0, 30, 255);

        /// <summary>
        /// Sprite name passed to tk2d SetSprite by name in SetProgressbarsColorScheme when the
        /// scheme is Locked.
        /// </summary>
        public static readonly string LockedProgressbarSprite = "scroll_grey";

        /// <summary>
        /// Used for Recovery and also for Upgrade, since SetProgressbarsColorScheme picks it for
        /// any scheme that is neither Default nor Locked.
        /// </summary>
        public static readonly string RecoveryProgressbarSprite = "scroll_red";

        #region Interface

        [SerializeField]
        protected UnityEngine.TextMesh _title = null;
        [SerializeField]
        protected UnityEngine.TextMesh _description = null;
        [SerializeField]
        protected UnityEngine.TextMesh _level = null;

        /// <summary>
        /// Labels, which should change color schema while dasboard status is locked
        /// </summary>
        [SerializeField]
        private UnityEngine.TextMesh[] _labels = null;

        /// <summary>
        /// Progressbar styles, which shuold change color while Dashboard status switch to locked
        /// </summary>
        [SerializeField]
        private tk2dBaseSprite[] _progressBarSprites = null;

        #region Back

        // Color scheme

        private Color[] _labelsDefaultColor;

        /// <summary>
        /// Sprite ids captured in OnCreate, index for index with _progressBarSprites, so the
        /// Default scheme can restore them; it stays null when the array is empty, like
        /// _labelsDefaultColor.
        /// </summary>
        private int[] _progressBarSpritesDefault;

        /// <summary>
        /// SetColorScheme keeps at most one of the three scheme objects active. The Locked scheme
        /// has no object of its own, so all three go inactive for it.
        /// </summary>
        [SerializeField]
        private GameObject _defaultColorScheme = null;

        [SerializeField]
        private GameObject _recoveryColorScheme = null;

        [SerializeField]
        private GameObject _upgradeColorScheme = null;

        /// <summary>
        /// Shown only while the status is Locked (see SetStatus); SetLockedText writes into the
        /// first TextMesh found under it.
        /// </summary>
        [SerializeField]
        private GameObject _lockedStatus = null;

        /// <summary>
        /// Equipped marker. RecalculateStatus sets it from IsEquipped, while RecalculateButtons may
        /// set it differently, so the call order matters.
        /// </summary>
        [SerializeField]
        private GameObject _readyStatus = null;

        [SerializeField]
        private GameObject _upgradeLockedStatus = null;

        /// <summary>
        /// Three force-rate panels that RecalculateForceRate switches between, each with its own
        /// text fields below.
        /// </summary>
        [SerializeField]
        private GameObject _upgradeForceRate = null;

        [SerializeField]
        private GameObject _normalForceRate = null;

        [SerializeField]
        private GameObject _recoveryForceRate = null;

        /// <summary>
        /// The upgrade panel shows the current rate here and the next-level rate in
        /// _upgradeForceRateNewTM.
        /// </summary>
        [SerializeField]
        private UnityEngine.TextMesh _upgradeForceRateTM = null;

        [SerializeField]
        private UnityEngine.TextMesh _upgradeForceRateNewTM = null;

        [SerializeField]
        private UnityEngine.TextMesh _normalForceRateTM = null;

        [SerializeField]
        private UnityEngine.TextMesh _recoveryForceRateTM = null;

        // Buttons
        [SerializeField]
        protected PaymentButtonController _paymentButton = null;

        [SerializeField]
        protected GameObject _equipButton;

        [SerializeField]
        protected GameObject _unequipButton;

        [SerializeField]
        protected GameObject _newBadge;

        /// <summary>
        /// Category badges toggled by RecalculateTabBadges; the attention badge takes priority over
        /// the new-item badge.
        /// </summary>
        [SerializeField]
        protected GameObject _newItemInCategoryBadge;

        [SerializeField]
        protected GameObject _attensionItemInCategoryBadge;

        #endregion

        #endregion

        #region Implementation

        #region Implementation

        /// <summary>
        /// Mission setting-class for update.
        /// </summary>
        private MissionSetting _missionSetting = null;

        /// <summary>
        /// Static, so one info-tab toggle affects every dashboard instance; true means the tab is
        /// closed and upgrade-state payment buttons may be shown.
        /// </summary>
        protected static bool isTabInfoClose = true;
        /// <summary>
        /// Starts at Default, so a first SetColorScheme(Default) changes nothing and the authored
        /// colors and sprites stay as they are.
        /// </summary>
        private DashboardColorScheme _colorScheme = DashboardColorScheme.Default;

        protected ItemDashboardView()
        {
        }

        /// <summary>
        /// Called at Awake. For initialization.
        /// </summary>
        protected virtual void OnCreate()
        {
            // Cache default colors
            if (_labels != null && _labels.Length > 0)
            {
                // Index i here matches index i in _labels; SetLabelsColorScheme relies on that
                // pairing when it resets to Default.
                this._labelsDefaultColor = new Color[_labels.Length];
                for (int i = 0; i < _labels.Length; i++)
                {
                    this._labelsDefaultColor[i] = this._labels[i].color;
                }
            }

            // Cache default sprites
            if (_progressBarSprites != null && _progressBarSprites.Length > 0)
            {
                this._progressBarSpritesDefault = new int[_progressBarSprites.Length];
                for (int i = 0; i < _progressBarSprites.Length; i++)
                {
                    this._progressBarSpritesDefault[i] = this._progressBarSprites[i].spriteId;
                }
            }

            // Localize
            MonoSingleton<Localization>.Instance.ConfigTextMesh(this._title);
            // Only title and description are configured here; the level label gets its localized
            // text in RecalculateStatus.
            MonoSingleton<Localization>.Instance.ConfigTextMesh(this._description);

            // Mission mangment.
            this._missionSetting = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            // Registers for MissionSetting change notifications; OnReleaseResource removes this
            // same registration.
            this._missionSetting.AddObserver(this);
            // The badges are computed once here; after that they change only when
            // RecalculateTabBadges is called again.
            this.RecalculateTabBadges();
        }

        /// <summary>
        /// Unity entry point. Subclasses extend OnCreate instead and must call the base version to
        /// keep the caching, localization and observer registration.
        /// </summary>
        private void Awake()
        {
            this.OnCreate();
        }

        /// <summary>
        /// Maps an upgrade level to the level whose status gates it. Level 0 is always open. Levels
        /// 1 to 5 each require one specific level to be Unlocked or Completed. Any other value,
        /// negative included, returns false. Each gated case logs a warning with the status before
        /// checking it.
        /// </summary>
        protected bool IsUpgradeUnlocked(int upgradeLevel)
        {
            switch (upgradeLevel)
            {
                case 0:
                    return true;

                //  "Quiet Lawn stage 2-1"
                case 1:
                    UnityEngine.Debug.LogWarningFormat(
                        "ItemDashboardView::IsUpgradeUnlocked Status of {1} is {0}",
                        MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status,
                        typeof(QuietLawn_2_1).Name);

                    return MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status == LevelStatus.Unlocked
                            || MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status == LevelStatus.Completed;

                //  "Quiet Lawn stage 2-5"
                case 2:
                    UnityEngine.Debug.LogWarningFormat(
                        "ItemDashboardView::IsUpgradeUnlocked Status of {1} is {0}",
                        MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_5)).Status,
                        typeof(QuietLawn_2_5).Name);

                    return MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_5)).Status == LevelStatus.Unlocked
                            || MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_5)).Status == LevelStatus.Completed;

                //  "Dark Periphery stage 3-3"
                case 3:
                    UnityEngine.Debug.LogWarningFormat(
                        "ItemDashboardView::IsUpgradeUnlocked Status of {1} is {0}",
                        MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(DarkPeriphery_3_3)).Status,
                        typeof(DarkPeriphery_3_3).Name);

                    return MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(DarkPeriphery_3_3)).Status == LevelStatus.Unlocked
                            || MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(DarkPeriphery_3_3)).Status == LevelStatus.Completed;

                //  "Deadweed stage 4-3"
                case 4:
                    UnityEngine.Debug.LogWarningFormat(
                        "ItemDashboardView::IsUpgradeUnlocked Status of {1} is {0}",
                        MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(Deadweed_4_3)).Status,
                        typeof(Deadweed_4_3).Name);

                    return MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(Deadweed_4_3)).Status == LevelStatus.Unlocked
                            || MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(Deadweed_4_3)).Status == LevelStatus.Completed;

                //  "Ghoul Dep stage 5-2"
                case 5:
                    UnityEngine.Debug.LogWarningFormat(
                        "ItemDashboardView::IsUpgradeUnlocked Status of {1} is {0}",
                        MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(GhoulDep_5_2)).Status,
                        typeof(GhoulDep_5_2).Name);

                    return MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(GhoulDep_5_2)).Status == LevelStatus.Unlocked
                            || MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(GhoulDep_5_2)).Status == LevelStatus.Completed;

                default:
                    return false;
            }
        }

        /// <summary>
        /// For levels 1 to 4, level N gives the stage that IsUpgradeUnlocked checks for level N+1;
        /// for example, level 1 gives "2.5", matching the QuietLawn_2_5 case. Level 0, level 5 and
        /// all other values give an empty string.
        /// </summary>
        protected virtual string UnlockUpgradeMission(int level)
        {
            switch (level)
            {
                case 1:
                    return "2.5";
                case 2:
                    return "3.3";
                case 3:
                    return "4.3";
                case 4:
                    return "5.2";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Writes into the first TextMesh under the locked-status object; nothing happens when that
        /// object is not assigned.
        /// </summary>
        protected void SetLockedText(string text)
        {
            if (this._lockedStatus != null)
            {
                this._lockedStatus.GetComponentInChildren<TextMesh>().text = text;
            }
        }

        /// <summary>
        /// Only Locked has a visible effect: the locked-status object is shown for Locked and
        /// hidden for any other status, UpgradeLocked included. SetActive is called only when the
        /// state actually differs.
        /// </summary>
        private void SetStatus(DashboardStatus status)
        {
            if (this._lockedStatus != null && this._lockedStatus.activeSelf != (status == DashboardStatus.Locked))
            {
                this._lockedStatus.SetActive(status == DashboardStatus.Locked);
            }
        }

        #region Recalculate

        /// <summary>
        /// Chooses one of three panels. Recovery is used when the item is not recovered. Upgrade is
        /// used when the item can be upgraded, an upgrade is available and the item is bought.
        /// Otherwise the normal panel is used. Missing panels or texts are skipped, and SetActive
        /// runs only on a change.
        /// </summary>
        protected void RecalculateForceRate()
        {
            if (!this.IsItemRecovered())
            {
                if (this._recoveryForceRate != null && this._recoveryForceRateTM != null)
                {
                    if (!this._recoveryForceRate.activeSelf)
                    {
                        this._recoveryForceRate.SetActive(true);
                    }

                    // Rich-text string showing a literal 0, a slash and the full rate, each in its
                    // own color; for example, ForceRate 12 gives 0/12.
                    this._recoveryForceRateTM.text = string.Format(
                        "<b><color=#FF001D>0</color></b><b><color=#B1B1B1>/</color></b><b><color=#B1B1B1>{0}</color></b>",
                        this.ForceRate());
                }

                // The other two panels are hidden, so at most one force-rate panel stays visible.
                if (this._upgradeForceRate != null && this._upgradeForceRate.activeSelf)
                {
                    this._upgradeForceRate.SetActive(false);
                }

                if (this._normalForceRate != null && this._normalForceRate.activeSelf)
                {
                    this._normalForceRate.SetActive(false);
                }
            }
            else if (this.CanUpgrade() && this.IsUpgradeAvailable() && this.IsItemBought())
            {
                if (this._upgradeForceRate != null && this._upgradeForceRateNewTM != null && _upgradeForceRateTM != null)
                {
                    if (!this._upgradeForceRate.activeSelf)
                    {
                        this._upgradeForceRate.SetActive(true);
                    }

                    // Shows the current and next-level rates side by side, for example 12 and 15.
                    this._upgradeForceRateTM.text = this.ForceRate().ToString();
                    this._upgradeForceRateNewTM.text = this.NextLevelForceRate().ToString();
                }

                if (this._normalForceRate != null && this._normalForceRate.activeSelf)
                {
                    this._normalForceRate.SetActive(false);
                }

                if (this._recoveryForceRate != null && this._recoveryForceRate.activeSelf)
                {
                    this._recoveryForceRate.SetActive(false);
                }
                // The normal text is refreshed even while its panel is hidden, so it is already
                // current if a later call falls through to the normal branch.
                if (this._normalForceRate != null && this._normalForceRateTM != null)
                {
                    this._normalForceRateTM.text = this.ForceRate().ToString();
                }
            }
            else
            {
                if (this._normalForceRate != null && this._normalForceRateTM != null)
                {
                    if (!this._normalForceRate.activeSelf)
                    {
                        this._normalForceRate.SetActive(true);
                    }

                    this._normalForceRateTM.text = this.ForceRate().ToString();
                }

                if (this._upgradeForceRate != null && this._upgradeForceRate.activeSelf)
                {
                    this._upgradeForceRate.SetActive(false);
                }

                if (this._recoveryForceRate != null && this._recoveryForceRate.activeSelf)
                {
                    this._recoveryForceRate.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Recalculates the buttons (Equip|Unequip|Pay)
        /// </summary>
        /// <param name="isBackpack">A check if it is a backpack</param>
        /// <param name="level">If a backpack then it has a level</param>
        protected void RecalculateButtons(bool isBackpack = false, int level = 0)
        {
            // Process ShopButtonController.
            if (!this.IsItemLocked() || this.IsItemBought())
            {
                // Visible but not bought: offer Buy. The payment view is shown before the state is
                // set, because SetActivePaymentButton resets the state to Hide whenever it changes
                // visibility.
                if (!this.IsItemBought())
                {
                    this.SetActivePaymentButton(true);

                    this.SetActiveEquipButton(false);
                    this.SetActiveUnEquipButton(false);

                    this._paymentButton.SetSate(PaymentButtonState.Buy);
                    this._paymentButton.View.SetPrice(this.BuyCurrency(), this.BuyPrice().ToString());
                }
                else
                {
                    // For a bought item, exactly one of equip, ready and unequip is shown here:
                    // equip when not equipped, ready when equipped and unequipping is not allowed,
                    // unequip otherwise.
                    this.SetActiveEquipButton(!this.IsEquipped());
                    this.SetActiveReadyStatusButton(this.IsEquipped() && !this.CanUnequip());
                    this.SetActiveUnEquipButton(this.IsEquipped() && this.CanUnequip());

                    // Recovery takes priority over upgrades, the same order used by
                    // RecalculateForceRate and RecalculateColorScheme.
                    if (!this.IsItemRecovered())
                    {
                        this.SetActivePaymentButton(true);

                        ShopModel shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;

                        // If the player can pay RecoverPrice, the button offers a paid recovery;
                        // otherwise it falls back to recovery by ad, with a price label of 0.
                        if (shopModel.CanBuySimple(this.RecoverPrice(), false))
                        {
                            this._paymentButton.SetSate(PaymentButtonState.Recover);
                            this._paymentButton.View.SetPrice(this.BuyCurrency(), this.RecoverPrice().ToString());
                        }
                        else
                        {
                            this._paymentButton.SetSate(PaymentButtonState.RecoverByAd);
                            this._paymentButton.View.SetPrice(PaymentButtonCurrency.Ads, "0");
                        }
                    }
                    else if (this.CanUpgrade() && this.IsUpgradeAvailable())
                    {
                        // The state is the item level offset by 3 within PaymentButtonState; for
                        // example, level 2 selects the member whose value is 5.
                        this._paymentButton.SetSate((PaymentButtonState)(3 + this.ItemLevel()));

                        if (isBackpack)
                        {
                            _paymentButton.View.SetPrice(BuyCurrency(), UpgradePrices(level).ToString());
                        }
                        else
                        {
                            _paymentButton.View.SetPrice(BuyCurrency(), UpgradePrice().ToString());
                        }

                        // Visibility follows the info-tab flag. Because SetActivePaymentButton may
                        // reset the state to Hide, the level state is set again on the next line.
                        this.SetActivePaymentButton(isTabInfoClose);
                        _paymentButton.SetSate((PaymentButtonState)(3 + this.ItemLevel()));

                        // With the info tab open, a button in a level state also has its own
                        // GameObject turned off, matching OnBtnInfoShow and OnBtnInfoHide.
                        if (!isTabInfoClose)
                        {
                            if (_paymentButton.State == PaymentButtonState.LevelDefault || _paymentButton.State == PaymentButtonState.Level1 ||
                                _paymentButton.State == PaymentButtonState.Level2 || _paymentButton.State == PaymentButtonState.Level3 ||
                                _paymentButton.State == PaymentButtonState.Level4 || _paymentButton.State == PaymentButtonState.Level5)
                            {
                                _paymentButton.gameObject.SetActive(false);
                            }
                        }
                    }
                    else if (CanUpgrade() && !IsUpgradeAvailable() && !isBackpack)
                    {
                        // The upgrade exists but is gated: the button shows the locked state with
                        // the localized unlock prefix followed by UnlockUpgradeMission's stage,
                        // for example the prefix then "2.5" at level 1.
                        SetActivePaymentButton(true);

                        _paymentButton.SetSate(PaymentButtonState.UpgradeLocked);
                        _paymentButton.View.SetLockedText(
                            MonoSingleton<Localization>.Instance["menu_title_upgrade_unlock"] + " " + UnlockUpgradeMission(ItemLevel()));

                        // Same info-tab rule as above, applied to the UpgradeLocked state.
                        if (!isTabInfoClose && _paymentButton.State == PaymentButtonState.UpgradeLocked)
                        {
                            _paymentButton.gameObject.SetActive(false);
                        }
                    }
                    else if (CanUpgrade() && !IsUpgradeAvailable() && isBackpack)
                    {
                        // Backpacks get no locked-upgrade button; the ready marker is forced on
                        // instead, whether or not the item is equipped.
                        SetActivePaymentButton(false);
                        SetActiveReadyStatusButton(true);
                    }
                    else if (!CanUpgrade())
                    {
                        // No upgrade path left: the button is shown in the Level5 state.
                        SetActivePaymentButton(true);

                        _paymentButton.SetSate(PaymentButtonState.Level5);
                    }
                    else
                    {
                        SetActivePaymentButton(false);
                    }
                }
            }
            else
            {
                // Locked and not bought: no equip, unequip or payment button.
                this.SetActiveEquipButton(false);
                this.SetActiveUnEquipButton(false);
                this.SetActivePaymentButton(false);
            }
        }

        /// <summary>
        /// The attention badge (some item not fully restored) wins. Otherwise the new-item badge
        /// shows when some item has not yet been shown in the store, and if neither applies both
        /// are hidden. Both defaults return false, so a subclass overriding neither keeps both
        /// badges hidden.
        /// </summary>
        public virtual void RecalculateTabBadges()
        {
            if (AnyItemIsNotFullyRestored())
            {
                if (this._attensionItemInCategoryBadge != null && !this._attensionItemInCategoryBadge.activeSelf)
                {
                    this._attensionItemInCategoryBadge.SetActive(true);
                }

                if (this._newItemInCategoryBadge != null && this._newItemInCategoryBadge.activeSelf)
                {
                    this._newItemInCategoryBadge.SetActive(false);
                }
            }

            else if (AnyItemNotShownInStore())
            {
                if (this._newItemInCategoryBadge != null && !this._newItemInCategoryBadge.activeSelf)
                {
                    this._newItemInCategoryBadge.SetActive(true);
                }

                if (this._attensionItemInCategoryBadge != null && this._attensionItemInCategoryBadge.activeSelf)
                {
                    this._attensionItemInCategoryBadge.SetActive(false);
                }
            }
            else
            {
                if (this._newItemInCategoryBadge != null && this._newItemInCategoryBadge.activeSelf)
                {
                    this._newItemInCategoryBadge.SetActive(false);
                }

                if (this._attensionItemInCategoryBadge != null && this._attensionItemInCategoryBadge.activeSelf)
                {
                    this._attensionItemInCategoryBadge.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Fills the level label from a key built from ItemLevel, then drives the ready marker and
        /// the locked status.
        /// </summary>
        protected void RecalculateStatus()
        {
            if (this._level != null)
            {
                int lvl = ItemLevel();

                string resourceName = "lvl_0{0}_title";

                // Only level 5 uses the _short variant of the key.
                if (lvl == 5)
                {
                    resourceName += "_short";
                }

                // The format prefixes the level with a literal 0: level 3 gives lvl_03_title,
                // level 5 gives lvl_05_title_short, and a two-digit level such as 10 gives
                // lvl_010_title.
                this._level.text = MonoSingleton<Localization>.Instance.GetValueByKey(string.Format(resourceName, lvl));
            }

            // Bought and unlocked items share this path. The status is Default except when an
            // upgrade exists but is not yet available, in which case UpgradeLocked is passed to
            // SetStatus.
            if (!this.IsItemLocked() || this.IsItemBought())
            {
                if (this._readyStatus != null && this._readyStatus.activeSelf != this.IsEquipped())
                {
                    this._readyStatus.SetActive(this.IsEquipped());
                }

                if (!this.IsItemBought())
                {
                    this.SetStatus(DashboardStatus.Default);
                }
                else if (this.CanUpgrade() && !this.IsUpgradeAvailable())
                {
                    this.SetStatus(DashboardStatus.UpgradeLocked);
                }
                else
                {
                    this.SetStatus(DashboardStatus.Default);
                }
            }
            else
            {
                // Locked and not bought: locked status on, ready marker off.
                this.SetStatus(DashboardStatus.Locked);

                if (this._readyStatus != null && this._readyStatus.activeSelf)
                {
                    this._readyStatus.SetActive(false);
                }
            }
        }

        #endregion

        #region Replace

        /// <summary>
        /// This setter and the three below change activeSelf only when it differs from the request,
        /// and they skip unassigned references.
        /// </summary>
        private void SetActiveEquipButton(bool active)
        {
            if (this._equipButton != null && this._equipButton.activeSelf != active)
            {
                this._equipButton.gameObject.SetActive(active);
            }
        }

        private void SetActiveUnEquipButton(bool active)
        {
            if (this._unequipButton != null && this._unequipButton.activeSelf != active)
            {
                this._unequipButton.gameObject.SetActive(active);
            }
        }

        private void SetActiveReadyStatusButton(bool active)
        {
            if (this._readyStatus != null && this._readyStatus.activeSelf != active)
            {
                this._readyStatus.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// A visibility change first sets the Hide state, so callers that want a specific state set
        /// it after this call. When visibility already matches, nothing is touched, the state
        /// included.
        /// </summary>
        private void SetActivePaymentButton(bool active)
        {
            if (this._paymentButton != null && this._paymentButton.View != null
                && this._paymentButton.View.gameObject.activeSelf != active)
            {
                this._paymentButton.SetSate(PaymentButtonState.Hide);

                this._paymentButton.View.gameObject.SetActive(active);
            }
        }

        #endregion

        #region Virtual

        /// <summary>
        /// The defaults describe a locked, unbought, unequipped item with no upgrade path;
        /// subclasses override the ones their item type needs.
        /// </summary>
        protected virtual bool CanUnequip()
        {
            return true;
        }

        protected virtual bool AnyItemIsNotFullyRestored()
        {
            return false;
        }

        /// <summary>
        /// Shows "NEW" badge meaning this item was't shopped in game yet. Required only for items shipped over to app
        /// from old Mivezo way.
        /// </summary>
        protected virtual bool AnyItemNotShownInStore()
        {
            return false;
        }

        /// <summary>
        /// Both rates default to -2, which is what the panels print if a subclass shows a
        /// force-rate panel without overriding them.
        /// </summary>
        protected virtual float NextLevelForceRate()
        {
            return -2;
        }
        protected virtual float ForceRate()
        {
            return -2;
        }

        protected virtual bool CanUpgrade()
        {
            return false;
        }

        protected virtual bool IsItemLocked()
        {
            return true;
        }

        protected virtual bool IsUpgradeAvailable()
        {
            return false;
        }

        protected virtual bool IsEquipped()
        {
            return false;
        }

        protected virtual bool IsItemRecovered()
        {
            return true;
        }

        protected virtual bool IsItemBought()
        {
            return false;
        }

        /// <summary>
        /// The buy price is a string while the upgrade and recovery prices are floats;
        /// RecalculateButtons turns each into text with ToString before passing it to the button.
        /// </summary>
        protected virtual string BuyPrice()
        {
            return "0";
        }

        protected virtual PaymentButtonCurrency BuyCurrency()
        {
            return PaymentButtonCurrency.Coins;
        }

        protected virtual float UpgradePrice()
        {
            return 0;
        }

        protected virtual float UpgradePriceByLevel(int level)
        {
            return 0;
        }

        /// <summary>
        /// Gets the upgrade price while you are upgrading multiple levels at a time
        /// </summary>
        /// <param name="levelTo">To which level you are upgrading to?</param>
        /// <param name="levelFrom">From which level you are upgrading from?</param>
        /// <returns>Final upgrade price</returns>
        protected virtual float UpgradePrices(int levelTo, int levelFrom = -1)
        {
            return 0;
        }

        protected virtual float RecoverPrice()
        {
            return 0;
        }

        /// <summary>
        /// ItemLevel feeds three places: the payment state (3 plus the level), the level label key
        /// and the UnlockUpgradeMission stage text.
        /// </summary>
        protected virtual int ItemLevel()
        {
            return 0;
        }

        #endregion

        /// <summary>
        /// Recovery has priority over Upgrade; otherwise Default is used, and Locked when the item
        /// is locked and not bought.
        /// </summary>
        protected void RecalculateColorScheme()
        {
            // Uses the same locked-or-bought test and the same recovery-before-upgrade order as
            // RecalculateButtons, so the scheme and the button agree.
            if (!IsItemLocked() || IsItemBought())
            {
                if (!IsItemRecovered())
                {
                    this.SetColorScheme(DashboardColorScheme.Recovery);
                }
                else if (CanUpgrade() && IsUpgradeAvailable())
                {
                    this.SetColorScheme(DashboardColorScheme.Upgrade);
                }
                else
                {
                    this.SetColorScheme(DashboardColorScheme.Default);
                }
            }
            else
            {
                this.SetColorScheme(DashboardColorScheme.Locked);
            }
        }

        /// <summary>
        /// Does nothing when the scheme is unchanged. Otherwise it toggles the scheme objects,
        /// stores the new scheme, then recolors labels and progress bars from the stored value.
        /// </summary>
        protected void SetColorScheme(DashboardColorScheme scheme)
        {
            if (this._colorScheme != scheme)
            {
                if (this._defaultColorScheme != null && this._defaultColorScheme.activeSelf != (scheme == DashboardColorScheme.Default))
                {
                    this._defaultColorScheme.SetActive(scheme == DashboardColorScheme.Default);
                }

                if (this._recoveryColorScheme != null && this._recoveryColorScheme.activeSelf != (scheme == DashboardColorScheme.Recovery))
                {
                    this._recoveryColorScheme.SetActive(scheme == DashboardColorScheme.Recovery);
                }

                if (this._upgradeColorScheme != null && this._upgradeColorScheme.activeSelf != (scheme == DashboardColorScheme.Upgrade))
                {
                    this._upgradeColorScheme.SetActive(scheme == DashboardColorScheme.Upgrade);
                }

                this._colorScheme = scheme;

                this.SetLabelsColorScheme(_colorScheme);
                this.SetProgressbarsColorScheme(_colorScheme);
            }
        }

        /// <summary>
        /// Default restores the colors cached in OnCreate; Locked uses LockedLabelItemsColor, and
        /// any other scheme uses RecoveryLabelColor.
        /// </summary>
        private void SetLabelsColorScheme(DashboardColorScheme scheme)
        {
            if (this._labels != null && this._labels.Length > 0)
            {
                if (scheme == DashboardColorScheme.Default)
                {
                    // Reset default colors
                    for (int i = 0; i < this._labels.Length; i++)
                    {
                        this._labels[i].color = this._labelsDefaultColor[i];
                    }
                }
                else
                {
                    Color color = (scheme == DashboardColorScheme.Locked)
                        ? LockedLabelItemsColor : RecoveryLabelColor;

                    for (int i = 0; i < this._labels.Length; i++)
                    {
                        this._labels[i].color = color;

                        // Process only "Name" change its color to this
                        if (scheme == DashboardColorScheme.Locked && this._labels[i].gameObject.name == "lblName")
                        {
                            // In the Locked scheme, a label whose GameObject is named lblName gets
                            // its own fixed color, overriding the one just set.
                            this._labels[i].color = new Color32(153, 153, 153, 255);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Default restores the sprite ids cached in OnCreate; Locked sets LockedProgressbarSprite
        /// by name, and every other scheme sets RecoveryProgressbarSprite.
        /// </summary>
        private void SetProgressbarsColorScheme(DashboardColorScheme scheme)
        {
            if (this._progressBarSprites != null && this._progressBarSprites.Length > 0)
            {
                if (scheme == DashboardColorScheme.Default)
                {
                    // Reset default sprite
                    for (int i = 0; i < this._progressBarSprites.Length; i++)
                    {
                        this._progressBarSprites[i].SetSprite(this._progressBarSpritesDefault[i]);
                    }
                }
                else
                {
                    string spriteName = (scheme == DashboardColorScheme.Locked)
                        ? LockedProgressbarSprite : RecoveryProgressbarSprite;

                    for (int i = 0; i < this._progressBarSprites.Length; i++)
                    {
                        this._progressBarSprites[i].SetSprite(spriteName);
                    }
                }
            }
        }

        #endregion

        #region AppController and IObserver

        /// <summary>
        /// Empty by default even though the view observes MissionSetting; subclasses react to
        /// mission changes by overriding this.
        /// </summary>
        public virtual void OnObjectChanged(object observable)
        {
        }

        /// <summary>
        /// Drops the MissionSetting registration added in OnCreate; the null check covers a view
        /// whose _missionSetting was never set.
        /// </summary>
        protected override void OnReleaseResource()
        {
            if (this._missionSetting != null)
            {
                this._missionSetting.RemoveObserver(this);
            }
        }

        /// <summary>
        /// Stores the toggle state in the shared static flag. It shows or hides the payment
        /// button's GameObject only in a level state or UpgradeLocked, so buy and recover buttons
        /// are left alone.
        /// </summary>
        protected void OnBtnInfoShow(tk2dUIToggleButton toggle)
        {
            isTabInfoClose = toggle.IsOn;
            switch (this._paymentButton.State)
            {
                case PaymentButtonState.LevelDefault:
                case PaymentButtonState.Level1:
                case PaymentButtonState.Level2:
                case PaymentButtonState.Level3:
                case PaymentButtonState.Level4:
                case PaymentButtonState.Level5:
                case PaymentButtonState.UpgradeLocked:
                    this._paymentButton.gameObject.SetActive(toggle.IsOn);
                    break;

                default:
                    break;
            }
        }
        protected void OnBtnInfoHide(tk2dUIToggleButton toggle)
        {
            // Same body as OnBtnInfoShow; only the toggle's IsOn value matters, not which handler
            // receives it.
            isTabInfoClose = toggle.IsOn;
            switch (this._paymentButton.State)
            {
                case PaymentButtonState.LevelDefault:
                case PaymentButtonState.Level1:
                case PaymentButtonState.Level2:
                case PaymentButtonState.Level3:
                case PaymentButtonState.Level4:
                case PaymentButtonState.Level5:
                case PaymentButtonState.UpgradeLocked:
                    this._paymentButton.gameObject.SetActive(toggle.IsOn);
                    break;

                default:
                    break;
            }
        }
        #endregion

        #endregion
    }
}
