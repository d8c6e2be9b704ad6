/*
 * Base controller for one shop tab. It stores the model it is given and passes it to its view.
 * While enabled, it listens for selections in the view's item scroll list and turns the optional
 * tab icon on; disabling reverses both. Subclasses override selection handling, the unlocked
 * count, category refresh and scroll-to-issue, whose base versions do nothing or return 0 or
 * false.
 */
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.App.Settings;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.Domain.Shops;
using Mivezo.UI.Events;
using Mivezo.Configuration;
using Mivezo.Domain.Player;
using Mivezo.Domain.Quests;
using Mivezo.Domain.Trail;
using Mivezo.UI.Utils;
using UnityEngine;
using Mivezo.Domain.Game;
using Mivezo.UI.Popup;
using UnityEngine.SocialPlatforms;
using Mivezo.Domain.App.Settings;

namespace Mivezo.UI.Shops
{
	public class ShopTabController : UIController<ShopTabView>
	{
		[SerializeField]
		private TabIconController _tabIconController;

		protected object _tabModel;
		/// <summary>
		/// Starts at -1 until a caller assigns ToViewValue; the code here only stores it behind
		/// that property.
		/// </summary>
		protected int _toViewValue = -1;

		public ShopTabController()
		{
		}

		public int ToViewValue
		{
			get { return _toViewValue; }
			set { _toViewValue = value; }
		}

		protected RestoreHealthConfiguration healthRestoreManager
		{
			get { return MonoSingleton<GameConfiguration>.Instance.RestoreHealthConfigurationManager; }
		}

		protected override void _OnEnable()
		{
			// The handler is added here and removed in _OnDisable, so repeated enable and disable
			// cycles never leave it attached twice.
			View.ShopItemsScrollScontroller.OnObjectSelected += OnObjectSelected;

			// The tab icon is optional and is skipped when not assigned in the inspector.
			if (_tabIconController != null)
				_tabIconController.Active = true;
		}

		protected override void _OnDisable()
		{
			View.ShopItemsScrollScontroller.OnObjectSelected -= OnObjectSelected;

			if (_tabIconController != null)
				_tabIconController.Active = false;
		}

		public virtual void ApplyModel(object model)
		{
			_tabModel = model;
			View.ApplyModel(model);
		}

		protected virtual void OnObjectSelected(ShopItemController item)
		{
		}

		protected virtual int GetUnlockedItemsCount(object model)
		{
			return 0;
		}

		public virtual void UpdateCategory()
		{
		}

		public virtual bool SetScrollToIssue()
		{
			return false;
		}
	}
}
