/*
 * Links one arena rival card to its foe: ShowEnemy stores the enemy type and the FoeItem and
 * passes them to the view, and the view's equip button makes that FoeItem the duel's foe.
 */
using CytaVan.Core;
using UnityEngine;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Utils;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Configuration;
using CytaVan.UI;
using Mivezo.UI.Utils;
using Mivezo.Domain.Analytics.Parameter;
using CytaVan.Plugins;
using CytaVan.Core.Managers.Google;
using CytaVan.Core.Input;
using Mivezo.Domain.Inventory;
using Mivezo.UI.Popup;
using Mivezo.Domain.Shops;
using Mivezo.Domain.Game.Mission;
using Mivezo.Domain.Game;
using Mivezo.Domain.Game.HealthRestoration;

namespace Mivezo.UI.Shops
{
	public class ArenaItemController : UIController<ArenaItemView> {

        private PopupGuideAnnouncementView _popupContainer;
		private EnemyType _modelValue;
		private FoeItem _model;
		/// <summary>
		/// ArenaController compares the name of this value with the type string a card reports to
		/// pick which card to refresh.
		/// </summary>
		public EnemyType ModelValue { get {return _modelValue;} }
		private RestoreHealthConfiguration healthRestoreManager;
		private ShopModel _shopModel;

		protected override void OnCreate()
		{
			base.OnCreate();
			healthRestoreManager = MonoSingleton<GameConfiguration>.Instance.RestoreHealthConfigurationManager;
			_shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
		}

		void OnEnable()
		{
			View.OnBtnEquipItem += OnBtnEquip;
		}

		void OnDisable()
		{
			View.OnBtnEquipItem -= OnBtnEquip;
		}

		/// <summary>
		/// Must be called before equipping, since OnBtnEquip does nothing while no item is stored.
		/// </summary>
		public void ShowEnemy(EnemyType type, FoeItem item)
		{
			_modelValue = type;
			_model = item;
			View.Item = item;
			View.ShowEnemy(type);
		}

		void Update () {
		}

		void OnBtnEquip()
		{

			DuelSetting _duelSetting = MonoSingleton<AppController>.Instance.Model.DuelSetting;
			// The foe is set to this card's item whenever the card holds one.
			if (_model != null)
			{
				_duelSetting.Foe = _model;
			}
		}
	}
}
