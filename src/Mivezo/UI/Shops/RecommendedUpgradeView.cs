/*
 * Shows how far an item is from a recommended upgrade level, using a row of level markers, a
 * recommendation badge, an optional required badge and a localized level label. The model arrives
 * as a boxed RecommendationDataContainer through OnApplyModel, and Deactivate hides the markers
 * and the recommendation badge.
 */
using CytaVan.UI;
using Mivezo.UI.Popup;
using UnityEngine;
using CytaVan.Core;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// Holds the current level, the recommended level and whether that level is required; both
    /// levels are compared against marker indexes that start at 0.
    /// </summary>
    public struct RecommendationDataContainer
    {
        public int ItemLevel;
        public int RecommendedLevel;
        public bool IsRequired;

        public RecommendationDataContainer(int itemLvl, int recommendedLvl, bool isRequired)
        {
            this.ItemLevel = itemLvl;
            this.RecommendedLevel = recommendedLvl;
            this.IsRequired = isRequired;
        }
    }

    public class RecommendedUpgradeView : UIView
    {
        [SerializeField]
        private PaymentButtonController _paymentBtn = null;

        [SerializeField]
        private AlphaPulseAnimUI[] _recLevels = null;

        [SerializeField]
        private GameObject _recommendationBadge = null;

        [SerializeField]
        private GameObject _requiredBadge = null;

        [SerializeField]
        private TextMesh _recLbl = null;

        [SerializeField]
        private TextMesh _recLblOutline = null;

        protected override void OnApplyModel(object model)
        {
            // The unboxing cast means the model must be a RecommendationDataContainer; any other
            // type, or null, throws.
            var data = (RecommendationDataContainer)model;
            SetRecommendedUpgrade(data);
        }

        private void SetRecommendedUpgrade(RecommendationDataContainer data)
        {
            // Markers below ItemLevel stay shown and still, markers from ItemLevel up to
            // RecommendedLevel pulse, and the rest are hidden. For example, ItemLevel 2 and
            // RecommendedLevel 4 with five markers give 0 and 1 still, 2 and 3 pulsing, and 4
            // hidden.
            for (var i = 0; i < _recLevels.Length; i++)
            {
                if (i >= data.ItemLevel && i < data.RecommendedLevel)
                {
                    _recLevels[i].Sprite.gameObject.SetActive(true);
                    _recLevels[i].LaunchAnimation(true);
                }
                else if (i >= data.ItemLevel && i >= data.RecommendedLevel)
                {
                    _recLevels[i].Sprite.gameObject.SetActive(false);
                    _recLevels[i].LaunchAnimation(false);
                }
                else
                {
                    _recLevels[i].Sprite.gameObject.SetActive(true);
                    _recLevels[i].LaunchAnimation(false);
                }
            }
            _recommendationBadge.SetActive(data.ItemLevel < data.RecommendedLevel);

            if (_requiredBadge != null)
            {
                _requiredBadge.SetActive(data.IsRequired);
            }

            // The key follows the pattern in RecalculateStatus, so a recommended level of 5 gives
            // lvl_05_title_short. When no upgrade is recommended, both labels keep their previous
            // text.
            if (data.ItemLevel < data.RecommendedLevel)
            {
                var tmText = _recLbl;
                var tmOutlineText = Localization.GetValue("lvl_0" + data.RecommendedLevel + "_title" 
                    + (data.RecommendedLevel == 5 ? "_short" : string.Empty), string.Empty);

                _recLblOutline.text = tmOutlineText;
                tmText.text = tmOutlineText;
            }

        }

        /// <summary>
        /// Hides and stops every marker and the recommendation badge; _requiredBadge is left as it
        /// was.
        /// </summary>
        public void Deactivate()
        {
            for (var i = 0; i < _recLevels.Length; i++)
            {
                _recLevels[i].Sprite.gameObject.SetActive(false);
                _recLevels[i].LaunchAnimation(false);
            }
            _recommendationBadge.SetActive(false);
        }
    }
}
