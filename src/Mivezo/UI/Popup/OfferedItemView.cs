/*
 * Shows one offered item. The model's runtime type decides which sprite slot is visible, which
 * configuration supplies the sprite, and which level entry supplies the force label.
 */
using UnityEngine;
using CytaVan.UI;
using Mivezo.Domain.Shops;
using Mivezo.App;
using Mivezo.Configuration;
using CytaVan.Core;
using Mivezo.UI.Utils;
using Mivezo.UI.MapMenu;
using CytaVan.Core.Lang;

namespace Mivezo.UI.Popup
{
	public class OfferedItemView : UIView 
	{
		[SerializeField] 
		private tk2dSprite _slug;

		[SerializeField] 
		private tk2dSprite _blaster;

		[SerializeField]
		private TextMesh _forceCount;

		protected override void OnApplyModel(object model)
		{
			base.OnApplyModel(model);

			// Blaster models use the blaster slot; every other model, including armor and
			// assistant items, uses the slug slot.
			if (model is BlasterItem)
			{
				this._blaster.gameObject.SetActive(true);
				this._slug.gameObject.SetActive(false);
			}
			else
			{
				this._blaster.gameObject.SetActive(false);
				this._slug.gameObject.SetActive(true);
			}
				
			if (model is SlugItem)
			{
				var slugModel = model as SlugItem;
				// The slug's icon sprite name is reused with "icon" replaced by "item" to give the
				// sprite shown here.
				var spriteName = SpriteNamesHelper.GetSlugSpriteName(slugModel.Type).Replace("icon", "item");
				this._slug.SetSprite(spriteName);
				var slugConfig = CytaVan.Core.MonoSingleton<GameConfiguration>.Instance.SlugConfigManager.GetSlugConfiguration(slugModel.Type);
				// Force is read from the configuration's levels array at the item's level, so that
				// level must be a valid index into the array.
				this._forceCount.text = slugConfig.levels[slugModel.Level].forceRate.ToString();
			}
			else if (model is BlasterItem)
			{
				var blasterModel = model as BlasterItem;
				var blasterConfig = CytaVan.Core.MonoSingleton<GameConfiguration>.Instance.BlasterConfigManager.GetBlusterConfiguration(blasterModel.Type);
				this._blaster.SetSprite(blasterConfig.uiIcon);
				this._forceCount.text = blasterConfig.levels[blasterModel.Level].forceRate.ToString();
			}
			else if (model is ArmorItem)
			{
				var armorModel = model as ArmorItem;
				var armorConfig = CytaVan.Core.MonoSingleton<GameConfiguration>.Instance.ArmorConfigManager.GetArmorConfiguration(armorModel.Type);
				// Armor uses the slug sprite slot, which the check above left visible.
				this._slug.SetSprite(armorConfig.uiIcon);
				this._forceCount.text = armorConfig.levels[armorModel.Level].forceRate.ToString();
			}
			else if (model is AssistantItem)
			{
				var assistantModel = model as AssistantItem;
			}
		}
	}
}
