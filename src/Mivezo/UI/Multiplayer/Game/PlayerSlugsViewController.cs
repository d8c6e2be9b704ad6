/*
 * Shows the attack, defence and special slug icons from either a player's data or the current
 * mission setting. The overload is chosen by the model's runtime type, and a model of any other
 * type leaves the icons unchanged.
 */
using UnityEngine;

using Mivezo.App;
using Mivezo.Core;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Shops;
using Mivezo.Multiplayer.Lobby.Match;
using Mivezo.UI.Utils;

namespace Mivezo.UI.Multiplayer.Game
{
    public class PlayerSlugsViewController : CytaVan.UI.UIView
    {
        [SerializeField] private SlugIconViewController _attackSlug;
        [SerializeField] private SlugIconViewController _defenceSlug;
        [SerializeField] private SlugIconViewController _specialSlug;

        protected override void OnApplyModel(object model)
        {
            if (model is PlayerData)
            {
                OnApplyModel(model as PlayerData);
            }

            if (model is MissionSetting)
            {
                OnApplyModel(model as MissionSetting);
            }
        }

        protected void OnApplyModel(PlayerData model)
        {
            _attackSlug.SetSlug(model.AttackSlug);

            // Player data feeds the defence icon from ControlSlug, while mission settings use
            // DefenceSlug.
            _defenceSlug.SetSlug(model.ControlSlug);

            _specialSlug.SetSlug(model.SpecialSlug);
        }

        protected void OnApplyModel(MissionSetting model)
        {
            _attackSlug.SetSlug(model.AttackSlug);

            _defenceSlug.SetSlug(model.DefenceSlug);

            _specialSlug.SetSlug(model.SpecialSlug);
        }
    }
}
