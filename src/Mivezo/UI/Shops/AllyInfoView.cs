/*
 * Shows an ally's localized title and description with three stat bars: health, melee damage and
 * run speed. OnEnable finds the largest health and run speed among assistant levels and the
 * largest damage among all blaster levels. OnApplyModel then reads the item's level data and the
 * blaster level it uses, and scales each stat against those maxima. PlaceProgress turns one value
 * into a filled bar, and when a second value differs, it also draws a comparison bar and a
 * coloured arrow.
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
    public class AllyInfoView : UIView
    {
        [SerializeField]
        protected TextMesh _title;
        [SerializeField]
        protected TextMesh _description;
        [SerializeField]
        private ItemDashboardStats _healthStats;
        [SerializeField]
        private ItemDashboardStats _meleeDamageStats;
        [SerializeField]
        private ItemDashboardStats _runSpeedStats;

        private readonly Color CUSTOM_COLOR_RED = new Color(0xFF / 255f, 0x00 / 255f, 0x1E / 255f, 1f);
        private readonly Color CUSTOM_COLOR_GREEN = new Color(0x00 / 255f, 0xE2 / 255f, 0x32 / 255f, 1f);
        private readonly Color CUSTOM_COLOR_YELLOW = new Color(0xFF / 255f, 0xE5 / 255f, 0x00 / 255f, 1f);

        private AssistantItem _item;
        /// <summary>
        /// These maxima are filled by OnEnable, and every bar divides by one of them, so they must
        /// be set before a model is applied. Each is reset to 0 first so that a repeated enable
        /// does not keep old values.
        /// </summary>
        private float _maxHealth;
        private float _maxMeleeDamage;
        private float _maxRunSpeed;

        private void OnDisable()
        {
        }

        protected void OnEnable()
        {
            GameConfiguration gameConfig = MonoSingleton<GameConfiguration>.Instance;
            _maxHealth = _maxMeleeDamage = _maxRunSpeed = 0;
            // Only health and run speed are taken from these levels; the melee maximum comes from
            // blaster levels below.
            List<HumanoidLevels> slugs = gameConfig.UnitConfigurationManager.GetAssistantConfigurationsLevels(5);
            foreach (HumanoidLevels d in slugs)
            {
                if (_maxHealth < d.Health)
                    _maxHealth = d.Health;
                if (_maxRunSpeed < d.RunSpeed)
                    _maxRunSpeed = d.RunSpeed;
            }
            // The melee maximum is taken over every level of every blaster, because the ally's
            // damage bar shows the damage of its blaster level.
            List<BlasterConfig> bc = gameConfig.BlasterConfigManager.GetBlasterConfigs();
            foreach (BlasterConfig d in bc)
            {
                for (int i = 0; i < d.levels.Count; i++)
                {
                    BlasterLevels level = d.levels[i];
                    if (_maxMeleeDamage < level.Damage)
                        _maxMeleeDamage = level.Damage;
                }
            }          
        }

        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);
            // Drawing is skipped while the object is inactive, after the base call has already
            // run.
            if (!gameObject.activeSelf)
                return;
            if (model is AssistantItem)
            {
                _item = model as AssistantItem;
                GameConfiguration gameConfig = MonoSingleton<GameConfiguration>.Instance;
                // The ally's level data names a blaster type and level, and that blaster level's
                // damage is what the melee bar shows.
                HumanoidLevels data = gameConfig.UnitConfigurationManager.GetAlliesConfigurationLevel(_item.Type, _item.Level);
                BlasterLevels weaponData = gameConfig.BlasterConfigManager.GetBlasterParams(data.BlasterType, data.BlasterLevel);
                // Localization keys are built from the lowercased enum name; an ally type Foo
                // gives companion_foo_title and companion_foo_desc.
                string allyName = _item.Type.ToString().ToLower();
                string titleKey = string.Format("companion_{0}_title", allyName);
                string descKey = string.Format("companion_{0}_desc", allyName);

                _title.text = Localization.GetValue(titleKey, string.Empty);
                _description.text = Localization.GetValue(descKey, string.Empty);

                // Both value arguments are the same, so PlaceProgress takes its equal branch:
                // yellow colour, comparison bar and arrow hidden, and the main bar at value / max.
                PlaceProgress(data.Health, data.Health, _maxHealth, _healthStats.Progress, _healthStats.ProgressCompare, _healthStats.Arrow);
                PlaceProgress(weaponData.Damage, weaponData.Damage, _maxMeleeDamage, _meleeDamageStats.Progress, _meleeDamageStats.ProgressCompare, _meleeDamageStats.Arrow);
                PlaceProgress(data.RunSpeed, data.RunSpeed, _maxRunSpeed, _runSpeedStats.Progress, _runSpeedStats.ProgressCompare, _runSpeedStats.Arrow);

                _healthStats.ProgressCompare.gameObject.SetActive(false);
                _meleeDamageStats.ProgressCompare.gameObject.SetActive(false);
                _runSpeedStats.ProgressCompare.gameObject.SetActive(false);

            }
        }

        /// <summary>
        /// Normalizes value and valueOwned by maxValue, or takes 1 minus that when invertAlgoritm
        /// is set, so smaller raw values fill more. For example, value 30 with max 60 gives 0.5,
        /// and inverted, value 15 gives 1 - 0.25 = 0.75. A maxValue of 0 makes the float division
        /// give infinity or NaN instead of throwing.
        /// </summary>
        private void PlaceProgress(float value, float valueOwned, float maxValue, tk2dUIProgressBar progress, tk2dUIProgressBar progressCompare, tk2dSprite arrow, bool invertAlgoritm = false)
        {
            Color colorRed = new Color(0xFF / 255f, 0x00 / 255f, 0x1E / 255f, 1f);
            Color colorGreen = new Color(0x00 / 255f, 0xE2 / 255f, 0x32 / 255f, 1f);
            Color colorYellow = new Color(0xFF / 255f, 0xE5 / 255f, 0x00 / 255f, 1f);

            float valueNormalyzed, valueOwnedNormalyzed;
            if (invertAlgoritm)
            {
                valueNormalyzed = 1f - value / maxValue;
                valueOwnedNormalyzed = 1f - valueOwned / maxValue; ;
            }
            else
            {
                valueNormalyzed = value / maxValue;
                valueOwnedNormalyzed = valueOwned / maxValue;
            }

            Color color = colorGreen;
            progress.Value = valueNormalyzed;
            // Exact float equality decides whether there is anything to compare.
            if (value == valueOwned)
            {
                color = colorYellow;
                progressCompare.gameObject.SetActive(false);
                arrow.gameObject.SetActive(false);
            }
            else
            {
                progressCompare.gameObject.SetActive(true);
                arrow.gameObject.SetActive(true);
                // When the value normalizes higher than the owned one, the comparison bar shows
                // the value, the main bar drops to the owned level, and the arrow turns 180
                // degrees in green. For example, value 40, owned 20 and max 80 give a comparison
                // of 0.5 and a main bar of 0.25.
                if (valueNormalyzed > valueOwnedNormalyzed)
                {
                    progressCompare.Value = valueNormalyzed;
                    progress.Value = valueOwnedNormalyzed;
                    arrow.transform.rotation = Quaternion.Euler(0, 0, 180);
                }
                else
                {
                    // Otherwise the colour is red, the comparison bar shows the owned level, and
                    // the arrow is unrotated.
                    color = colorRed;
                    progressCompare.Value = valueOwnedNormalyzed;
                    arrow.transform.rotation = Quaternion.identity;
                }
            }
            // The colour is applied in every branch, so the hidden comparison bar and arrow still
            // get yellow.
            progressCompare.slicedSpriteBar.color = color;
            arrow.color = color;
        }
    }
}
