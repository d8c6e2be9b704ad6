/*
 * Drives the shop screen's tab area. It uses the current mission to decide which tab buttons are
 * reachable and which tab opens first. It switches tabs on request and sends back, play and gifts
 * actions to scene loading or popups. OnCreate reads a multiplayer flag from the mission type's
 * SceneNameAttribute, and OnStart fetches the shop model and opens the first tab. The enable and
 * disable pair subscribes and unsubscribes the view events. Every tab switch goes through OnTab,
 * which uses GetTab to find the controller and GetTabModel to pick the data it receives.
 */
using System;
using System.Collections.Generic;

using CytaVan;
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Scene;

using Mivezo.App;
using Mivezo.Domain.App;
using Mivezo.Domain.Shops;
using Mivezo.Domain.App.Settings;
using Mivezo.Scene;
using Mivezo.Scene.Multiplayer;
using MissionSettings = Mivezo.Domain.App.Settings.MissionSetting;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene.Game.MissionExecutor;
using Mivezo.UI.Popup;
using Mivezo.UI.Survival;
using Mivezo.Scene.Game;

using UnityEngine;
using CytaVan.Utils;
namespace Mivezo.UI.Shops {
	public class ShopInappTabController : UIController<EquipStoreView> {

		#region Variables

		/// <summary>
		/// Tab controllers that GetTab searches by exact runtime type; the first entry also serves
		/// as the fallback when no type matches.
		/// </summary>
		[SerializeField]
		private List<ShopTabController> _tabs;

		[SerializeField]
		private TabIconView _assistantTabButton;

		[SerializeField]
		private TabIconView _foeTabButton;

		/// <summary>
		/// The tab currently shown, null until the first OnTab call. OnTab hides it before showing
		/// another, so at most one tab from _tabs is switched on by this class.
		/// </summary>
		private ShopTabController _currentTab;

		private ShopModel _model;
		private PopupGiftsView _popupGifts;
		private PopupConfirmView _popupConfirm;

		private bool _isMultiplayer;

		#endregion //Variables

		#region UIController

		protected override void OnCreate () {
            _popupGifts = FindObjectOfType<PopupGiftsView> ();
            Type currentMission = MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission;
            // Reads the attributes declared on the mission type itself; when none of them is a
            // SceneNameAttribute, _isMultiplayer keeps its default of false.
            Attribute[] modoAttributes = Attribute.GetCustomAttributes(currentMission);
            Attribute modoAttribute = Array.Find(modoAttributes, (Attribute a) =>
            {
                return a is SceneNameAttribute;
            });

            if (modoAttribute != null)
            {
                _isMultiplayer = (modoAttribute as SceneNameAttribute).IsMultiplayer;
            }
		}

		protected override void OnStart () {
			_model = CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.Model.ShopModel;

			MissionSettings setting = Mivezo.App.AppController.Instance.Model.MissionSetting;
			LevelItem item = Mivezo.App.AppController.Instance.Model.GetLevelItem (setting.Mission);
			// Safe base levels swap the assistant button for the foe button and open the Foes tab;
			// every other level type shows the assistant button and opens the preview tab, so only
			// one of the two buttons is visible.
			if (item.Type == LevelType.SafeBase) {
				_assistantTabButton.gameObject.SetActive (false);
				_foeTabButton.gameObject.SetActive (true);
				OnTab (typeof(FoesTabController));
			} else {
				_assistantTabButton.gameObject.SetActive (true);
				_foeTabButton.gameObject.SetActive (false);
				OnTab (typeof(EliPreviewTabController));
			}
			_popupConfirm = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView> ();
		}

		protected override void _OnEnable () {
			
			View.OnBackEvent += OnBack;
			View.OnPlayEvent += OnPlay;
			View.OnGiftsEvent += OnGifts;
			View.OnTabEvent += OnTab;

            // The shop tutorial counts as complete when a PlayerPrefs key named after the
            // ScorchedSparksTutorial_1_1 type exists, or when the mission is multiplayer.
            bool needShowPreview = PlayerPrefsSystem.HasKey (typeof (ScorchedSparksTutorial_1_1).Name);
            CutScene_ShopScene.TutorialShopSceneComplete = needShowPreview || _isMultiplayer;

            // если прохождения Quiet Lawn 2 - 4
            LevelItem quietLawnItem = MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_4));
			// This runs on every enable once that level is completed, so the notification pref is
			// rewritten and a push session is started each time the shop is enabled.
			if (quietLawnItem.Status == LevelStatus.Completed) {
                PlayerPrefs.SetInt("NotificationAllow", 1);
				DonDestroyMonoSingleton<PushManager>.Instance.StartSession ();
			}
		}

		protected override void _OnDisable () {
			// Mirrors the subscriptions in _OnEnable one for one, so repeated enable and disable
			// cycles do not stack duplicate handlers.
			View.OnBackEvent -= OnBack;
			View.OnPlayEvent -= OnPlay;
			View.OnGiftsEvent -= OnGifts;
			View.OnTabEvent -= OnTab;
		}

		#endregion //UIController

		#region Callbacks

		private void OnBack () {
			SceneLoader.LoadPrevScene ();
		}

		private void OnPlay () {
			// Some times we can call shop scene for multiplayer games(for change pet or blasters)
			// In this case we need load multiplayer scene again when we press start button
			MissionSetting setting = Mivezo.App.AppController.Instance.Model.MissionSetting;

			// Compares the mission type by exact equality: only ScorchedSparksMultiplayer goes
			// back through the Lobby scene, and any other mission loads its own scene type.
			if(Mivezo.App.AppController.Instance.Model.MissionSetting.Mission == typeof(ScorchedSparksMultiplayer))
			{
				SceneLoader.LoadScene<Lobby>();
			}
			else
			{
				SceneLoader.LoadScene(setting.Mission);
			}
		}

		private void OnGifts () {
			// Authentication is only requested here; the gifts popup is shown in the same call
			// without waiting for the result.
			if(!DonDestroyMonoSingleton<GameServiceContext>.Instance.IsPlayerAuthenticated())
            {
				DonDestroyMonoSingleton<GameServiceContext>.Instance.AuthenticateLocalPlayer();
            }

			_popupGifts.Show ();
		}

		private bool OnTab (Type tabType) {
			// Asking again for the tab that is already open does nothing, so its model and scroll
			// position are left as they are. Every path through this method returns true.
			if (_currentTab != null && _currentTab.GetType () == tabType) {
				return true;
			}

			if (_currentTab != null) {
				_currentTab.gameObject.SetActive (false);
			}

			// If the requested type is not in _tabs, GetTab returns the first tab, so a tab is
			// still shown; null comes back only when the list is unset or empty. The model is
			// applied after activation, and the saved scroll position is restored last.
			_currentTab = GetTab (tabType);
			if (_currentTab != null) {
				_currentTab.gameObject.SetActive (true);
				_currentTab.ApplyModel (GetTabModel (tabType));
				_currentTab.View.GotoLastScrollValue ();
            } else {
                Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "ShopInappTabController::OnTab Shop: tab is null");
            }

			return true;
		}

		#endregion Callbacks

		#region Controlling methods

		private ShopTabController GetTab (Type tabType) {
			// Example: a request for FoesTabController when no such entry exists yields _tabs[0]
			// rather than null.
			if (_tabs == null || _tabs.Count == 0) {
				return null;
			}

			foreach (var item in _tabs) {
				if (item.GetType () == tabType) {
					return item;
				}
			}

			return _tabs [0];
		}

		private object GetTabModel (Type tabType) {
			// The preview tab is the only one that receives the MissionSetting. Every other tab
			// type gets the ShopModel that OnStart stores before its first OnTab call.
			if (tabType == typeof(EliPreviewTabController)) {
				return AppController.Instance.Model.MissionSetting;
			}
			return _model;
		}

		#endregion //Controlling methods

	}
}
