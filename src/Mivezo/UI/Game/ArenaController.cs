/*
 * Builds and runs the arena screen where the player picks a rival. On enable it hooks the view's
 * navigation events, makes sure the duel has a default foe, and fills the scrollable list with one
 * ArenaItemController card per shop foe. Each card reports equip changes back through
 * OnUpdateRivals, and UpdateRivalsByName then refreshes the affected cards and the pair of Next
 * buttons. Leaving the screen for the main menu, the map or a restart goes through a confirm
 * popup. Input events for this type are disabled while the screen is enabled and enabled again
 * when it is disabled.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Domain;
using CytaVan.UI;
using Mivezo.App;
using UnityEngine;
using CytaVan.Core.Managers.Google;
using Mivezo.Configuration;
using Mivezo.UI.ToolBar;
using Mivezo.Scene;
using Mivezo.Domain.Shops;
using CytaVan.Domain.Inventory;
using Mivezo.Domain.Inventory;
using Mivezo.Domain.Game.UI;
using Mivezo.UI.Shops;
using Mivezo.UI.Common;
using CytaVan.Core.CoroutineDispatcher;
using CytaVan.Domain.Events;
using Mivezo.UI;
using Mivezo.Domain.App.Settings;
using CytaVan.Domain.GameService;
using CytaVan.UI.Localization;
using CytaVan.Domain.Configuration;
using CytaVan.Plugins;
using CytaVan.Domain.IAP;
using Mivezo.Domain.Game;
using CytaVan.Core.Input;
using CytaVan.Core.Ads;
using Mivezo.Domain.Analytics.Parameter;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Domain.Game.UI.Level;
using Mivezo.UI.Popup;
using Mivezo.UI.ProfileMenu;
using Mivezo.Domain.Shops.Loot;
using Mivezo.Domain.Common;
using Mivezo.Domain.Game.Challenge;
using Mivezo.Scene.Step;
using Mivezo.UI.ActionPad;
using Mivezo.Domain.Game.Mission;
using Mivezo.UI.Challenge;
using Mivezo.Domain.Analytics;
using Mivezo.UI.Extension;
using Mivezo.Domain.Game.Base;
using Mivezo.UI.Game;
using Mivezo.Domain.Game.SpecialCard;
using Mivezo.Domain.Game.HealthRestoration;

namespace Mivezo.UI.Game
{
    public class ArenaController : UIController<ArenaView>
    {
        private PopupConfirmView _popup;
        private GameController _gameController;
		/// <summary>
		/// Maps a foe type name to its card. The key check in OnRivals uses it to avoid building a
		/// second card for a type, including when the screen is enabled again.
		/// </summary>
		private Dictionary<string, ArenaItemController> _rivalItems = new Dictionary<string, ArenaItemController>();
		/// <summary>
		/// Cards in the order they were built, which is the list handed to the tutorial.
		/// </summary>
		private List<ArenaItemController> _rivalItemUI = new List<ArenaItemController>();
		private List<ConsumableItemController> _consumablesItemUI = new List<ConsumableItemController>();
		public List<ConsumableItemController> ConsumablesItemUI { get {return _consumablesItemUI;} }
		public System.Action<List<ConsumableItemController>> listAlreadyFilled;
		
    	[SerializeField]
        private tk2dUIScrollableArea _scrollableArea;
        
        [SerializeField]
        private GameObject _scrollableContent;
		
		[SerializeField]
		private GameObject _arenaRivalsItemPrefab;
        
        [SerializeField]
        private GameObject _backpackPrefab;
		
		/// <summary>
		/// The Next button comes in an active and an inactive variant, and exactly one of the two
		/// is shown at a time.
		/// </summary>
		[SerializeField]
		private GameObject _bntNextOn;
		
		[SerializeField]
		private GameObject _bntNextOff;
		
		public GameObject Tutorial;

        protected override void OnCreate()
        {
            base.OnCreate();
        }



        protected override void OnStart()
        {
                // The controller is looked up only when it was not already assigned.
                _popup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
                if (_gameController == null)
                {
                    _gameController = FindObjectOfType<GameController>();
                }
        }

        protected override void _OnEnable()
        {
            View.OnMainMenuEvent += OnMainMenu;
            View.OnMapEvent += OnMap;
            View.OnRestartEvent += OnRestart;
            View.OnBackEvent += OnBack;
            View.OnBtnGameServiceEvent += OnGameService;
			
			// Cards kept from an earlier enable lost their handler in _OnDisable, so they get it
			// back here. OnRivals skips their types, which keeps each card from subscribing twice.
			if (_rivalItems.Count > 0)
            {
                foreach (KeyValuePair<string, ArenaItemController> pair in _rivalItems)
                {
                    pair.Value.View.OnUpdateRivals += UpdateRivalsByName;
                }
            }
			DuelSetting duelSetting = MonoSingleton<AppController>.Instance.Model.DuelSetting;
			// A default foe is requested before the buttons are set, so Next is enabled only when
			// some foe with a type other than None ends up selected.
			duelSetting.SetDefaultFoe();
			if (duelSetting.Foe == null || duelSetting.Foe.Type == EnemyType.None.ToString()) {
				_bntNextOn.SetActive(false);
				_bntNextOff.SetActive(true);
			} else {
				_bntNextOn.SetActive(true);
				_bntNextOff.SetActive(false);
			}
			OnRivals();
            // This is paired with EnableInputEvents in _OnDisable.
            DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
		}

        protected override void _OnDisable()
        {
            View.OnMainMenuEvent -= OnMainMenu;
            View.OnMapEvent -= OnMap;
            View.OnRestartEvent -= OnRestart;
            View.OnBackEvent -= OnBack;
            View.OnBtnGameServiceEvent -= OnGameService;
			foreach (KeyValuePair<string, ArenaItemController> pair in _rivalItems)
            {
                pair.Value.View.OnUpdateRivals -= UpdateRivalsByName;
            }
            // The InputManager is touched only while IsAlive reports it, since the screen can be
            // disabled during teardown.
            if (DonDestroyMonoSingleton<InputManager>.IsAlive)
            {
                DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
            }
        }

        private void OnBack()
        {
            // The selected challenge is cleared before returning to the previous scene.
            DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge = null;
            SceneLoader.LoadPrevScene();
        }
        
		/// <summary>
		/// Places one card per foe along the x axis, 2.88 units apart, with the step count as the
		/// slot index. A type already in _rivalItems still advances count, so its slot stays empty.
		/// For example, with three new foes the cards sit at x = 0, 2.88 and 5.76.
		/// </summary>
		private void OnRivals()
        {
            List<FoeItem> foes = MonoSingleton<AppController>.Instance.Model.ShopModel.Foes;
            int count = 0;
            foreach (FoeItem foeItem in foes)
            {
                if (_rivalItems.ContainsKey(foeItem.Type.ToString()))
                {
                    Debug.LogWarning("already have key: " + foeItem.Type.ToString());
                    count++;
                    continue;
                }
                ArenaItemController controller = CreateNewListRivalsItem(new Vector3(count * (2.88f), 0f, 0f));
                if (controller == null)
                {
                    // Without a prefab no card can be built, so the whole fill stops here, and the
                    // content length and tutorial start are skipped as well.
                    return;
                }
                _rivalItems.Add(foeItem.Type.ToString(), controller);
                EnemyType type = MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetEnemyTypeByName(foeItem.Type);
                controller.ShowEnemy(type, foeItem);
                controller.View.OnUpdateRivals += UpdateRivalsByName;
				_rivalItemUI.Add(controller);

                count++;
            }
            // The content length is set to the x of the last slot. With three foes that is (3 - 1)
            // * 2.88 = 5.76.
            float end = (((float)foes.Count -1) * (2.88f));
            _scrollableArea.ContentLength = end;
			// The tutorial is started by message only when its object is active, and it is given
			// the cards built so far.
			if(Tutorial != null && Tutorial.activeSelf)
			{
				Tutorial.SendMessage("StartScene", _rivalItemUI);
			}
        }
		
		/// <summary>
		/// Returns null when no prefab is set. Otherwise it returns the ArenaItemController found
		/// on the new instance, which is parented under the scroll content and placed at the given
		/// local position.
		/// </summary>
		protected ArenaItemController CreateNewListRivalsItem(Vector3 pos)
        {
            if (_arenaRivalsItemPrefab == null)
            {
                return null;
            }

            GameObject item = (GameObject)GameObject.Instantiate(_arenaRivalsItemPrefab);
            item.SetActive(true);
            item.transform.parent = _scrollableContent.transform;
            item.transform.localPosition = pos;
            ArenaItemController controller = item.GetComponent<ArenaItemController>();
            return controller;
        }
		
		private void UpdateRivals()
        {
            foreach (KeyValuePair<string, ArenaItemController> pair in _rivalItems)
            {
                pair.Value.View.UpdateItem();
            }
        }

        /// <summary>
        /// Called by a card with the type name of the foe that was equipped before. Only the card
        /// whose enemy type name matches is refreshed. After that the Next buttons are set again
        /// from the current duel foe, using the same rule as _OnEnable.
        /// </summary>
        private void UpdateRivalsByName(string type)
        {
            foreach (KeyValuePair<string, ArenaItemController> pair in _rivalItems)
            {
                if (pair.Value.ModelValue.ToString() == type)
                {
                    pair.Value.View.UpdateItem();
                }
            }
			DuelSetting duelSetting = MonoSingleton<AppController>.Instance.Model.DuelSetting;
			if (duelSetting.Foe == null || duelSetting.Foe.Type == EnemyType.None.ToString()) {
				_bntNextOn.SetActive(false);
				_bntNextOff.SetActive(true);
			} else {
				_bntNextOn.SetActive(true);
				_bntNextOff.SetActive(false);
			}
        }

        private void OnMainMenu()
        {
            // The popup callback runs only when the player confirms. An ad is shown first if
            // either a video or an interstitial ad is available, and then the main scene is
            // loaded.
            _popup.Show(string.Empty, delegate
            {
                if (DonDestroyMonoSingleton<AdsManager>.Instance.VideoAdsAvailable || DonDestroyMonoSingleton<AdsManager>.Instance.InterstitialAdsAvailable)
                {
                    DonDestroyMonoSingleton<AdsManager>.Instance.ShowAds(string.Empty);
                }
                SceneLoader.LoadScene<MainSceneController>();
            });
        }
        private void OnBtnBackpackClick()
        {
            _backpackPrefab.SetActive(true);
            this.gameObject.SetActive(false);
        }

        private void OnMap()
        {
            _popup.Show(string.Empty, delegate
            {
                    // Loads the map scene through the previous-scene path once the player
                    // confirms.
                    SceneLoader.LoadFromPrev<MapSceneController>(true);
            });
        }

        private void OnRestart()
        {
            _popup.Show(string.Empty, delegate
            {
				// Reloads the current scene once the player confirms.
				SceneLoader.ReloadScene();
            });
        }

        private void OnGameService()
        {
            DonDestroyMonoSingleton<GameServiceContext>.Instance.ShowGameCenterViewController();
        }
	}
}
