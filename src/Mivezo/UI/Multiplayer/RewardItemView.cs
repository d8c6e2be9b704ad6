/*
 * Display slots for one reward row: a rank label, a count label and icon for each of the speed,
 * slug food, armor and health boosts, and star and coin count labels. All are serialized
 * references set in the inspector, and nothing in this class fills them.
 */
using UnityEngine;
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.Utils;
using Mivezo.UI.Utils;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Shops;
using CytaVan.Core;
using Mivezo.UI.MapMenu;
using Mivezo.AssetBundleController;
using Mivezo.App;
using Mivezo.Domain.App; 
using CytaVan.Core.Lang;
using Mivezo.UI.Game;
using Mivezo.Game.Player;


namespace Mivezo.UI.Multiplayer {
	public class RewardItemView : UIView 
	{
		[SerializeField]
		private TextMesh _rank;

		[SerializeField]
		private TextMesh _speedBoostCount;

		[SerializeField]
		private tk2dSprite _speedBoostIcon;

		[SerializeField]
		private TextMesh _slugFoodBoostCount;

		[SerializeField]
		private tk2dSprite _slugFoodBoostIcon;

		[SerializeField]
		private TextMesh _armorBoostCount;

		[SerializeField]
		private tk2dSprite _armorBoostIcon;

		[SerializeField]
		private TextMesh _healthBoostCount;

		[SerializeField]
		private tk2dSprite _healthBoostIcon;

		[SerializeField]
		private TextMesh _starsCount;

		[SerializeField]
		private TextMesh _coinsCount;
	}
}
