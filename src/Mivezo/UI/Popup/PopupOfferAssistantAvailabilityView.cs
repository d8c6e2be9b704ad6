/*
 * Offers a single assistant for in-game currency inside a guide announcement. Open fills the
 * texts, takes the first ally listed in the content, looks up its shop entry and level-0 price,
 * and shows its icon. The buy button purchases it through the shop model; on success it equips the
 * assistant and reports Done.
 */
namespace Mivezo.UI.Popup
{
    using Mivezo.Configuration;
    using Mivezo.Domain.App.Settings;
    using Mivezo.Domain.Shops;

    using UnityEngine;

    using System;

    using CytaVan.Core;

    using Mivezo.App;

    public class PopupOfferAssistantAvailabilityView : PopupGuideAnnouncementView
    {
        AssistantItem _assistant;

        public override void Open(AnnouncementContents content, Action<AnnounceStatus> onClose, bool isBadge = false)
        {
            gameObject.SetActive(true);
            
            _content = content;
            _onClose = onClose;

            this._titleText.text = CytaVan.Core.Localization.GetValue(content.TitleTextKey, string.Empty);
            this._offerText.text = CytaVan.Core.Localization.GetValue(content.ContentTextKey, string.Empty);

            // The content must list at least one ally, and the shop's assistant list must hold
            // that type, because its entry is used right away.
            var assistantType = content.ListContents.Allies[0];
            var assistantcConfig = GameConfiguration.Instance.UnitConfigurationManager.GetAlliesConfig(assistantType);
            _assistant = MonoSingleton<AppController>.Instance.Model.ShopModel.Assistants.Find(assistant => assistant.Type == assistantType);
            var config = AppConfiguration.Instance.ShopConfig.GetAssistantConfig(_assistant.Type, 0);
            _buyPrice.text = config.GamePrice.Value.ToString();
            // Only the matching icon is switched on here; other ally types show none.
            switch(assistantType)
            {
                case AllyType.Pronto:     _prontoIcon.SetActive(true);     break;
                case AllyType.Trixie:     _trixieIcon.SetActive(true);     break;
                case AllyType.Kord:        _kordIcon.SetActive(true);       break;
            }
        }

        protected override void OnBtnBuyClick()
        {
            var model = MonoSingleton<AppController>.Instance.Model.ShopModel;

            if (model.OnBuyAssistant(_assistant))
            {
                var missionSettingModel = MonoSingleton<AppController>.Instance.Model.MissionSetting;

                // Equips the bought assistant only when another type is currently selected.
                if (missionSettingModel.Assistant.Type != _assistant.Type)
                {
                    missionSettingModel.Assistant = _assistant;
                }

                _onClose(AnnounceStatus.Done);
                OnClose();
            }
        }
    }
}
