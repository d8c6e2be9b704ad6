/*
 * Shows a blaster's localized title and description with bars for damage, fire rate and energy.
 * Over every level of every blaster configuration, OnCreate collects the largest damage, slug
 * reload time and fire interval. OnApplyModel reads the item's level parameters and scales them
 * against those maxima, except energy, which is scaled against the manager's MaxBlasterEnergy.
 * PlaceProgress draws each bar through the ItemDashboardStats it is given.
 */
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Shops;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    public class BlasterInfoView : UIView
    {
        [SerializeField]
        protected TextMesh _title;
        [SerializeField]
        protected TextMesh _description;
        [SerializeField]
        private ItemDashboardStats _damageStats;
        [SerializeField]
        private ItemDashboardStats _fireRateStats;
        [SerializeField]
        private ItemDashboardStats _energyStats;

        [SerializeField]
        private TextMesh _damageCount;
        [SerializeField]
        private TextMesh _fireRateCount;
        [SerializeField]
        private TextMesh _rechargeCount;

        private readonly Color CUSTOM_COLOR_RED = new Color(0xFF / 255f, 0x00 / 255f, 0x1E / 255f, 1f);
        private readonly Color CUSTOM_COLOR_GREEN = new Color(0x00 / 255f, 0xE2 / 255f, 0x32 / 255f, 1f);
        private readonly Color CUSTOM_COLOR_YELLOW = new Color(0xFF / 255f, 0xE5 / 255f, 0x00 / 255f, 1f);

        private BlasterItem _item;
        private float _maxDamage;
        private float _maxSlugReloadTime;
        /// <summary>
        /// These are reset to 0 before the OnCreate scan and stay 0 if no levels are configured.
        /// </summary>
        private float _maxFireInterval;

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        protected void OnCreate()
        {
            GameConfiguration gameConfig = MonoSingleton<GameConfiguration>.Instance;
            _maxDamage = _maxSlugReloadTime = _maxFireInterval = 0;
            List<BlasterConfig> bc = gameConfig.BlasterConfigManager.GetBlasterConfigs();
            foreach (BlasterConfig d in bc)
            {
                for (int i = 0; i < d.levels.Count; i++)
                {
                    BlasterLevels level = d.levels[i];
                    if (_maxDamage < level.Damage)
                        _maxDamage = level.Damage;
                    if (_maxSlugReloadTime < level.SlugReloadTime)
                        _maxSlugReloadTime = level.SlugReloadTime;
                    if (_maxFireInterval < level.FireInterval)
                        _maxFireInterval = level.FireInterval;
                }
            }
        }

        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);
            if (!gameObject.activeSelf)
                return;
            if (model is BlasterItem)
            {
                _item = model as BlasterItem;

                GameConfiguration gameConfig = MonoSingleton<GameConfiguration>.Instance;
                // The title and description are localization keys stored on the blaster's
                // configuration.
                BlasterConfig blasterVariable = gameConfig.BlasterConfigManager.GetBlusterConfiguration(_item.Type);
                _title.text = Localization.GetValue(blasterVariable.title, string.Empty);
                _description.text = Localization.GetValue(blasterVariable.description, string.Empty);

                MissionSetting settings = MonoSingleton<AppController>.Instance.Model.MissionSetting;

                // Energy is the one stat whose scale comes from the manager rather than from the
                // OnCreate scan.
                float maxEnergy = gameConfig.BlasterConfigManager.MaxBlasterEnergy;

                BlasterLevels data = gameConfig.BlasterConfigManager.GetBlasterParams(_item.Type, _item.Level);
                float normEnergyOwned = _item.Energy / data.Energy;

                PlaceProgress(data.Damage, data.Damage, _maxDamage, _damageStats);
                // Fire interval is inverted, so a shorter interval fills more: with a maximum of 2
                // and an interval of 0.5, the bar fills 1 - 0.25 = 0.75.
                PlaceProgress(data.FireInterval, data.FireInterval, _maxFireInterval, _fireRateStats, true);
                PlaceProgress(data.Energy, data.Energy, maxEnergy, _energyStats);
                // Energy is not hidden here, but PlaceProgress already hides its comparison bar
                // because both values are equal.
                _damageStats.ProgressCompare.gameObject.SetActive(false);
                _fireRateStats.ProgressCompare.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Takes the whole ItemDashboardStats and uses the class colour fields, but otherwise
        /// matches the other info views. It normalizes by maxValue, or uses 1 - v / max when
        /// inverted. Equal values give yellow with the comparison bar hidden; otherwise the colour
        /// is green with a 180 degree arrow when the value normalizes higher, and red when it
        /// normalizes lower.
        /// </summary>
        private void PlaceProgress(float value, float valueOwned, float maxValue, ItemDashboardStats dashboardStats, bool invertAlgoritm = false)
        {
            float valueNormalyzed, valueOwnedNormalyzed;
            if (invertAlgoritm) 
            {
                valueNormalyzed = 1f - value / maxValue;
                valueOwnedNormalyzed = 1f - valueOwned / maxValue;
            }
            else 
            {
                valueNormalyzed = value / maxValue;
                valueOwnedNormalyzed = valueOwned / maxValue;
            }

            Color color = CUSTOM_COLOR_GREEN;
            dashboardStats.Progress.Value = valueNormalyzed;
            if (value == valueOwned)
            {
                color = CUSTOM_COLOR_YELLOW;
                dashboardStats.ProgressCompare.gameObject.SetActive(false);
                dashboardStats.Arrow.gameObject.SetActive(false);
            }
            else
            {
                dashboardStats.ProgressCompare.gameObject.SetActive(true);
                dashboardStats.Arrow.gameObject.SetActive(true);
                // Example: value 40, owned 20 and max 80 give 0.5 against 0.25, so the comparison
                // bar shows 0.5 and the main bar 0.25, in green.
                if (valueNormalyzed > valueOwnedNormalyzed)
                {
                    dashboardStats.ProgressCompare.Value = valueNormalyzed;
                    dashboardStats.Progress.Value = valueOwnedNormalyzed;
                    dashboardStats.Arrow.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
                }
                else
                {
                    color = CUSTOM_COLOR_RED;
                    dashboardStats.ProgressCompare.Value = valueOwnedNormalyzed;
                    dashboardStats.Arrow.transform.rotation = Quaternion.identity;
                }
            }
            // The colour is set even when the comparison bar and arrow were just hidden.
            dashboardStats.ProgressCompare.slicedSpriteBar.color = color;
            dashboardStats.Arrow.color = color;
        }
    }
}
