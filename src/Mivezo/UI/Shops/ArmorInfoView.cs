/*
 * Shows an armor's localized title and description with two stat bars: damage absorption and speed
 * ratio. OnCreate scans every level of every armor configuration for the largest value of each
 * stat. OnApplyModel scales the item's level data against those maxima through PlaceProgress.
 * Speed ratio is drawn inverted, so a smaller ratio fills more of its bar.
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
    public class ArmorInfoView : UIView
    {
        [SerializeField]
        protected TextMesh _title;
        [SerializeField]
        protected TextMesh _description;
        [SerializeField]
        private ItemDashboardStats _damageAbsorptionStats;
        [SerializeField]
        private ItemDashboardStats _speedRatioStats;

        private readonly Color CUSTOM_COLOR_RED = new Color(0xFF / 255f, 0x00 / 255f, 0x1E / 255f, 1f);
        private readonly Color CUSTOM_COLOR_GREEN = new Color(0x00 / 255f, 0xE2 / 255f, 0x32 / 255f, 1f);
        private readonly Color CUSTOM_COLOR_YELLOW = new Color(0xFF / 255f, 0xE5 / 255f, 0x00 / 255f, 1f);

        private ArmorItem _item;
        /// <summary>
        /// These are filled by OnCreate and used as divisors in OnApplyModel; they stay 0 until
        /// OnCreate has run.
        /// </summary>
        private float _maxDamageAbsorption;
        private float _maxSpeedRatio;

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        /// <summary>
        /// The maxima cover all armor types and levels, so the bars compare an item against the
        /// whole catalog, not only against its own type.
        /// </summary>
        protected void OnCreate()
        {
            GameConfiguration gameConfig = MonoSingleton<GameConfiguration>.Instance;
            _maxDamageAbsorption = _maxSpeedRatio = 0f;

            List<ArmorConfig> armorConfigs = gameConfig.ArmorConfigManager.GetArmorConfigs();
            foreach (ArmorConfig armor in armorConfigs)
            {
                for (int i = 0; i < armor.levels.Count; i++)
                {
                    ArmorLevels level = armor.levels[i];
                    if (_maxDamageAbsorption < level.DamageAbsorption)
                        _maxDamageAbsorption = level.DamageAbsorption;
                    if (_maxSpeedRatio < level.SpeedRatio)
                        _maxSpeedRatio = level.SpeedRatio;
                }
            }
        }

        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);
            // Inactive objects are not redrawn, but the base call still runs.
            if (!gameObject.activeSelf)
                return;
            if (model is ArmorItem)
            {
                MissionSetting settings = MonoSingleton<AppController>.Instance.Model.MissionSetting;
                ArmorItem armor = model as ArmorItem;
                _item = armor;

                GameConfiguration gameConfig = MonoSingleton<GameConfiguration>.Instance;
                // The title and description keys come from the armor's configuration entry and are
                // looked up through Localization.
                ArmorConfig armorVariable = gameConfig.ArmorConfigManager.GetArmorConfiguration(_item.Type);
                _title.text = Localization.GetValue(armorVariable.title, string.Empty);
                _description.text = Localization.GetValue(armorVariable.description, string.Empty);

                ArmorLevels data = gameConfig.ArmorConfigManager.GetArmorParams(_item.Type, _item.Level);

                PlaceProgress(data.DamageAbsorption, data.DamageAbsorption, _maxDamageAbsorption, _damageAbsorptionStats.Progress, _damageAbsorptionStats.ProgressCompare, _damageAbsorptionStats.Arrow);
                // Passing true inverts speed ratio: with a maximum of 1.2 and a ratio of 0.9, the
                // bar fills 1 - 0.75 = 0.25.
                PlaceProgress(data.SpeedRatio, data.SpeedRatio, _maxSpeedRatio, _speedRatioStats.Progress, _speedRatioStats.ProgressCompare, _speedRatioStats.Arrow, true);
                _damageAbsorptionStats.ProgressCompare.gameObject.SetActive(false);
                _speedRatioStats.ProgressCompare.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Uses the same normalization and comparison as the ally view. Equal values give yellow
        /// with the comparison bar and arrow hidden. Otherwise the colour is green with the arrow
        /// turned 180 degrees when the value normalizes higher, and red and unrotated when it
        /// normalizes lower.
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
            // Both calls in this class pass the same number twice, so this branch is the one
            // taken, and the SetActive(false) lines in OnApplyModel repeat what it already does.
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
                // Example with inversion: value 0.6, owned 0.9 and max 1.2 give 0.5 against 0.25,
                // so the lower ratio counts as higher and shows green.
                if (valueNormalyzed > valueOwnedNormalyzed) 
                {
                    progressCompare.Value = valueNormalyzed;
                    progress.Value = valueOwnedNormalyzed;
                    arrow.transform.rotation = Quaternion.Euler(0, 0, 180);
                }
                else 
                {
                    color = colorRed;
                    progressCompare.Value = valueOwnedNormalyzed;
                    arrow.transform.rotation = Quaternion.identity;
                }
            }
            progressCompare.slicedSpriteBar.color = color;
            arrow.color = color;
        }
    }
}
