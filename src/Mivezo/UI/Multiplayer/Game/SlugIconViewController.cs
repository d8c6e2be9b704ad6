/*
 * Shows one slug as a sprite with a level badge, taking a slug type and level, a shop slug item or
 * a player data slug. A null item or an empty player slug clears the icon instead of drawing it.
 */
using UnityEngine;

using Mivezo.App;
using Mivezo.Core;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.Multiplayer.Lobby.Match;
using Mivezo.UI.Utils;

namespace Mivezo.UI.Multiplayer.Game
{
    public class SlugIconViewController : CytaVan.UI.UIView
    {
        [SerializeField] private tk2dSprite _slugIcon;
        [SerializeField] private TextMesh _badge;

        public void SetSlug(SlugType slugType, int level)
        {
            // Reactivates the sprite because Clear may have hidden it.
            _slugIcon.gameObject.SetActive(true);
            _slugIcon.SetSprite(SpriteNamesHelper.GetSlugSpriteName(slugType));
            _badge.text = TextUtils.GetSlugLevel(level);
        }

        public void SetSlug(SlugItem slugItem)
        {
            if (slugItem != null)
            {
                SetSlug(slugItem.Type, slugItem.Level);
            }
            else
            {
                Clear();
            }
        }

        public void SetSlug(PlayerDataSlug slug)
        {
            if (!slug.IsEmpty())
            {
                // The slug level is cast to int for the shared overload.
                SetSlug(slug.Slug, (int)slug.Level);
            }
            else
            {
                Clear();
            }
        }

        public void Clear()
        {
            _slugIcon.gameObject.SetActive(false);
            _badge.text = string.Empty;
        }
    }
}
