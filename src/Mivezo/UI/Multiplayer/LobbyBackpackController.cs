/*
 * Drives the multiplayer lobby backpack screen. On start it lays out a horizontal row of
 * recommended items for the lobby level, and each row's buy, upgrade, redraw and equip events
 * re-run CheckContinue. CheckContinue shows the available marker only when every required row is
 * acquired. Enabling subscribes to view buttons and internet-status events, and disabling removes
 * them. Losing the connection swaps the start button for its off version. Start loads
 * EastSet1Multiplayer, back returns to the tickets menu with one ticket added to its counter, and
 * equip opens the shop for the selected level.
 */
using UnityEngine;

namespace Mivezo.UI.Multiplayer
{
    using CytaVan.Core;
    using CytaVan.Domain;
    using CytaVan.Domain.Observer;
    using CytaVan.UI;
    using CytaVan.Utils;
    using Mivezo.App;
    using Mivezo.Configuration;
    using Mivezo.Domain.App;
    using Mivezo.Domain.App.Settings;
    using Mivezo.Domain.Game.UI;
    using Mivezo.Scene;
    using Mivezo.Scene.Daily;
    using Mivezo.Scene.Multiplayer;
    using Mivezo.UI.MapMenu;
    using Mivezo.UI.Popup;
    using Mivezo.UI.Shops;
    using System.Collections.Generic;
    using Mivezo.Scene.Game;

    public class LobbyBackpackController : UIController<LobbyBackpackView>, IObserver
    {

        //TextMeshes
        public TextMesh _playerNickname;
        public TextMesh _playerRank;

        public GameObject _available;
        public GameObject _unavailable;

        [SerializeField]
        private GameObject 		_content;

        [SerializeField]
        private tk2dUIScrollableArea		_scrollable;

        //MISC
        private Dictionary<RecommendedItem, RecommendedItemController> _recommendedItems = new Dictionary<RecommendedItem, RecommendedItemController>();
        /// <summary>
        /// _recommendedItems maps each config entry to its row so that repeats are caught.
        /// _recommendedItemUI holds every row built, for event wiring, and
        /// _recommendedItemRequiredUI holds only the required rows, which alone decide
        /// CheckContinue.
        /// </summary>
        private List<RecommendedItemController> _recommendedItemUI = new List<RecommendedItemController>();
        private List<RecommendedItemController> _recommendedItemRequiredUI = new List<RecommendedItemController>();

        [SerializeField]
        private GameObject _recommendedItemPrefab;

        [SerializeField]
        private GameObject _specialPackItemPrefab;

        //other
        private MissionSetting _missionSetting;

        // level

        private LevelItem levelItem;
        /// <summary>
        /// Both are set in OnStart: a draw of 73 makes randomLevelID 1, and a draw of 50 makes it
        /// 0.
        /// </summary>
        private int randomLevelID;
        private float randomFLevelID;

        /// <summary>
        /// Holds the latest connection state reported by CheckInternetService.
        /// </summary>
        private bool _connectionLost;

        // Btn Start

        [SerializeField]
        private GameObject _btnStartOn;
        [SerializeField]
        private GameObject _btnStartOff;

        /// <summary>
        /// Two multiplayer scene types, filled in OnStart.
        /// </summary>
        private System.Type[] _rndlevels = new System.Type[2];

        #region Ovverides

        /// <summary>
        /// Subscribes to view buttons and connection events, re-attaches handlers to any rows
        /// already built, then refreshes the continue markers and the nickname. The row list is
        /// empty until OnRecommended has run.
        /// </summary>
        protected override void _OnEnable()
        {
            View.OnBackEvent += OnBack;
            View.OnEquipEvent += OnEquip;
            View.OnStartEvent += LoadGameScene;
            View.OnRecommendedEvent += OnRecommended;
            View.OnGameServiceEvent += OnGameService;

            DonDestroyMonoSingleton<CheckInternetService>.Instance.onInternetConnectionLost += InternetConnectionLost;
            DonDestroyMonoSingleton<CheckInternetService>.Instance.onInternetConnectionAppear += InternetConnectionAppear;

            OnEnableEventsSP();

            CheckContinue();

            SetPlayerNickname();
        }

             

        /// <summary>
        /// Mirrors _OnEnable: each += there has a matching -= here, so handlers do not pile up
        /// across enable cycles.
        /// </summary>
        protected override void _OnDisable()
        {
            View.OnBackEvent -= OnBack;
            View.OnEquipEvent -= OnEquip;
            View.OnStartEvent -= LoadGameScene;
            View.OnRecommendedEvent -= OnRecommended;
            View.OnGameServiceEvent -= OnGameService;

            DonDestroyMonoSingleton<CheckInternetService>.Instance.onInternetConnectionLost -= InternetConnectionLost;
            DonDestroyMonoSingleton<CheckInternetService>.Instance.onInternetConnectionAppear -= InternetConnectionAppear;

            OnDisableEventsSP();
        }

        /// <summary>
        /// Disables starting by swapping the visible Start button; InternetConnectionAppear
        /// reverses exactly these three steps.
        /// </summary>
        private void InternetConnectionLost()
        {
            _btnStartOn.SetActive(false);
            _btnStartOff.SetActive(true);
            _connectionLost = true;
        }

        private void InternetConnectionAppear()
        {
            _btnStartOn.SetActive(true);
            _btnStartOff.SetActive(false);
            _connectionLost = false;
        }

        /// <summary>
        /// Re-shows the tickets menu, adds one to that view's CurTicketCount and redraws it, then
        /// hides the lobby. Item handlers are detached so that hidden rows stop calling
        /// CheckContinue. In C#, removing a handler that is not attached does nothing, so a second
        /// detach is harmless.
        /// </summary>
        private void OnBack()
        {
            View._tickets.gameObject.SetActive(true);
            Mivezo.UI.SurvivalMenu.MultiplayerMenuView _ticketsView = View._tickets.gameObject.GetComponent<Mivezo.UI.SurvivalMenu.MultiplayerMenuView>();
            _ticketsView.returnclick = false;
            _ticketsView.CurTicketCount = _ticketsView.CurTicketCount + 1;
            _ticketsView.UpdateItem();
            this.gameObject.SetActive(false);
            OnDisableEventsSP();
        }

        /// <summary>
        /// Detaches all four row events; OnEnableEventsSP is its exact counterpart.
        /// </summary>
        private void OnDisableEventsSP()
        {
            foreach (RecommendedItemController item in _recommendedItemUI)
            {
                item.View.OnBtnBuyItem -= CheckContinue;
                item.View.OnBtnUpgaradeItemEvent -= CheckContinue;
                item.View.OnRedrawAllEvent -= CheckContinue;
                item.View.OnEquipItemEvent -= CheckContinue;
            }
        }

        private void OnEnableEventsSP()
        {
            foreach (RecommendedItemController item in _recommendedItemUI)
            {
                item.View.OnBtnBuyItem += CheckContinue;
                item.View.OnBtnUpgaradeItemEvent += CheckContinue;
                item.View.OnRedrawAllEvent += CheckContinue;
                item.View.OnEquipItemEvent += CheckContinue;
            }
        }

        protected override void OnCreate()
        {
      
        }

        /// <summary>
        /// levelItem must be set before OnRecommended, which reads its scene name to find the
        /// recommendations.
        /// </summary>
        protected override void OnStart()
        {
            _rndlevels[0] = typeof(EastSet1Multiplayer);
            _rndlevels[1] = typeof(DesertBase1Multiplayer);
            // The integer overload of Random.Range returns 0 to 99, so the values 51 to 99 give
            // index 1.
            randomFLevelID = Random.Range(0, 100);
            randomLevelID = randomFLevelID > 50 ? 1 : 0;
            levelItem = AppController.Instance.Model.GetLevelItem(typeof(EastSet1Multiplayer));

            OnRecommended();
            SetPlayerNickname();
        }

        /// <summary>
        /// World-space extent of the camera's view: viewport corner (1,1) minus corner (0,0).
        /// </summary>
        private static Vector3 CameraSize(Camera cam)
        {
            Vector3 max = cam.ViewportToWorldPoint(Vector3.one);
            Vector3 min = cam.ViewportToWorldPoint(Vector3.zero);
            return max - min;
        }

        #endregion

        #region Events

        /// <summary>
        /// Builds one row per item of the first recommendation listed for the lobby level's scene,
        /// wires each row to CheckContinue, then refreshes the markers.
        /// </summary>
        private void OnRecommended()
        {
            _scrollable.gameObject.SetActive(true);

            List<string> lNames = GameConfiguration.Instance.LevelsConfigurationManager.GetLevelRecommendationsList(levelItem.Scene.Name);
            // Only lNames[0] is used; an empty list throws ArgumentOutOfRangeException at this
            // index.
            RecommendationConfig _curRecommendation = GameConfiguration.Instance.RecommendationConfiguration.GetRecommendationById(lNames[0]);

            PopupGuideAnnouncementView guidePopup = new PopupGuideAnnouncementView();

            // The content length runs from the first row's start to the last row's start: 5 items
            // give 4 × 2.88 = 11.52.
            float max = (_curRecommendation.Items.Count - 1) * 2.88f;
            _scrollable.ContentLength = max;

            for (int i = 0; i < _curRecommendation.Items.Count; i++)
            {
                RecommendedItem recommenItem = _curRecommendation.Items[i];
                // A repeated entry logs a warning, refreshes the markers and stops, keeping the
                // rows built so far. Running this method a second time with the same config meets
                // the first item as a repeat, so rows are never built twice.
                if (_recommendedItems.ContainsKey(recommenItem))
                {
                    Debug.LogWarning("Already have Key: " + recommenItem.ItemValue);
                    CheckContinue();
                    return;
                }

                // Row i sits at x = i × 2.88 inside _content, so the third row lands at 5.76.
                var itemController = CreateNewListRecommendedItem(new Vector3(i * 2.88f, 0f, 0f));

                _recommendedItems.Add(recommenItem, itemController);

                // Each type branch turns the config string into its enum, shows the item in Buy
                // mode and marks it shown in PlayerPrefs under the enum's name. Slugs get a fixed
                // level of 1, while allies and consumables use the entry's UpgradeLevel. An entry
                // of any other type still gets a row and handlers.
                if (recommenItem.Type == ItemType.Slug)
                {
                    SlugType slugType = GameConfiguration.Instance.SlugConfigManager.GetSlugTypeByName(recommenItem.ItemValue);
                    itemController.ShowSlug(slugType, AnnounceItemViewType.Buy, guidePopup, 1, recommenItem.IsRequired);
                    SetIsShown(slugType.ToString());
                }
                else if (recommenItem.Type == ItemType.Blaster)
                {
                    BlasterType blasterType = GameConfiguration.Instance.BlasterConfigManager.GetBlasterTypeByName(recommenItem.ItemValue);
                    // Only blaster rows turn off NeedRate.
                    itemController.View.NeedRate = false;
                    itemController.ShowBlaster(blasterType, AnnounceItemViewType.Buy, guidePopup, recommenItem.IsRequired);
                    SetIsShown(blasterType.ToString());
                }
                else if (recommenItem.Type == ItemType.Armor)
                {
                    ArmorType armorType = GameConfiguration.Instance.ArmorConfigManager.GetArmorTypeByName(recommenItem.ItemValue);
                    itemController.ShowArmor(armorType, AnnounceItemViewType.Buy, guidePopup, recommenItem.IsRequired);
                    SetIsShown(armorType.ToString());
                }
                else if (recommenItem.Type == ItemType.Ally)
                {
                    AllyType allyType = GameConfiguration.Instance.UnitConfigurationManager.GetAssistantTypeByName(recommenItem.ItemValue);
                    itemController.ShowAlly(allyType, AnnounceItemViewType.Buy, guidePopup, recommenItem.UpgradeLevel, recommenItem.IsRequired);
                    SetIsShown(allyType.ToString());
                }
                else if (recommenItem.Type == ItemType.Consumable)
                {
                    ConsumableType consumableType = GameConfiguration.Instance.ConsumableConfigurationManager.GetConsumableTypeByName(recommenItem.ItemValue);
                    itemController.ShowConsumable(consumableType, AnnounceItemViewType.Buy, guidePopup, recommenItem.UpgradeLevel, recommenItem.IsRequired);
                    SetIsShown(consumableType.ToString());
                }
                // Any purchase, upgrade, redraw or equip on the row can change whether required
                // items are acquired, so each one re-runs CheckContinue.
                itemController.View.OnBtnBuyItem += CheckContinue;
                itemController.View.OnBtnUpgaradeItemEvent += CheckContinue;
                itemController.View.OnRedrawAllEvent += CheckContinue;
                itemController.View.OnEquipItemEvent += CheckContinue;
                _recommendedItemUI.Add(itemController);
                // Only required rows are checked before play is allowed.
                if (recommenItem.IsRequired)
                {
                    _recommendedItemRequiredUI.Add(itemController);
                }

            }
            CheckContinue();
        }

        /// <summary>
        /// With no required rows the loop has nothing to reject and flag stays true, so the
        /// available marker shows.
        /// </summary>
        public void CheckContinue()
        {
            bool flag = true;
            foreach (RecommendedItemController item in _recommendedItemRequiredUI)
            {
                if (item.View.CurrentViewType != AnnounceItemViewType.Acquired)
                {
                    flag = false;
                    break;
                }
            }
            _available.SetActive(flag);
            _unavailable.SetActive(!flag);
        }

        /// <summary>
        /// Labels are filled only for an authenticated player; otherwise they keep their current
        /// text.
        /// </summary>
        private void SetPlayerNickname()
        {
            if(DonDestroyMonoSingleton<GameServiceContext>.Instance.IsPlayerAuthenticated())
            {
                string playerNickname = DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerAlias;
                // "#####" uses digit placeholders that drop non-significant zeros, so a rank of 0
                // formats as an empty string.
                string playerRank = AppController.Instance.Model.DuelSetting.Rank.ToString("#####");

                _playerNickname.text = playerNickname;
                _playerRank.text = playerRank;
            }
        }

        /// <summary>
        /// Opens the platform game service on its achievements page.
        /// </summary>
        private void OnGameService()
        {
            DonDestroyMonoSingleton<GameServiceContext>.Instance.ShowGameCenterViewController(GameServiceViewControllerState.Achievements, GameServiceLeaderboardTimeScope.AllTime, null);
        }

        /// <summary>
        /// Returns the highest chapter whose first level is unlocked or completed, checking from 6
        /// down. For example, if 2_1 and 3_1 are open but 4_1 is locked, the result is 3; if none
        /// is open, it is 1.
        /// </summary>
        protected int GetCurrentLevelId()
        {
            bool QuietLawn_2_1 = AppController.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status == LevelStatus.Unlocked
                || AppController.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status == LevelStatus.Completed;
            bool DarkPeriphery_3_1 = AppController.Instance.Model.GetLevelItem(typeof(DarkPeriphery_3_1)).Status == LevelStatus.Unlocked
                || AppController.Instance.Model.GetLevelItem(typeof(DarkPeriphery_3_1)).Status == LevelStatus.Completed;
            bool Deadweed_4_1 = AppController.Instance.Model.GetLevelItem(typeof(Deadweed_4_1)).Status == LevelStatus.Unlocked
                || AppController.Instance.Model.GetLevelItem(typeof(Deadweed_4_1)).Status == LevelStatus.Completed;
            bool GhoulDep_5_1 = AppController.Instance.Model.GetLevelItem(typeof(GhoulDep_5_1)).Status == LevelStatus.Unlocked
                || AppController.Instance.Model.GetLevelItem(typeof(GhoulDep_5_1)).Status == LevelStatus.Completed;
            bool Train_6_1 = AppController.Instance.Model.GetLevelItem(typeof(Train_6_1)).Status == LevelStatus.Unlocked
                || AppController.Instance.Model.GetLevelItem(typeof(Train_6_1)).Status == LevelStatus.Completed;

            return Train_6_1 ? 6
                : GhoulDep_5_1 ? 5
                    : Deadweed_4_1 ? 4
                        : DarkPeriphery_3_1 ? 3
                            : QuietLawn_2_1 ? 2
                                : 1;
        }

        /// <summary>
        /// Setting transform.parent keeps the world position, so the localPosition assignment after
        /// it is what places the row relative to _content.
        /// </summary>
        protected RecommendedItemController CreateNewListRecommendedItem(Vector3 pos)
        {
            GameObject go = Instantiate(_recommendedItemPrefab);
            go.SetActive(true);
            go.transform.parent = _content.transform;
            go.transform.localPosition = pos;
            return go.GetComponent<RecommendedItemController>();
        }

        private void OnEquip()
        {
           Play(LevelItemController.SelectedLevel);
        }

        /// <summary>
        /// Stores the selected level's scene as the mission before loading the shop. For non-daily
        /// levels it also records the level's Order as both the current and the last level. With no
        /// selection, the shop loads with the existing mission.
        /// </summary>
        private void Play(LevelItemController item)
        {
            AppModel model = AppController.Instance.Model;
            if (item != null)
                model.MissionSetting.Mission = item.Model.Scene;
            SceneLoader.LoadScene<ShopSceneController>(true);

            if (item != null)
            {
                if (item.Model.Scene.BaseType != typeof(DailySceneController))
                {
                    LevelItem.Current = item.Model.Order;
                    LevelItem.Last = item.Model.Order;
                }
            } 
        }

        /// <summary>
        /// Always starts EastSet1Multiplayer; the mission is set before the load call.
        /// </summary>
        private void LoadGameScene()
        {       
            MissionSetting setting = AppController.Instance.Model.MissionSetting;
            setting.Mission = typeof(EastSet1Multiplayer);
            SceneLoader.LoadScene<EastSet1Multiplayer>(true);
        }

        #endregion


        #region Misc

        /// <summary>
        /// The key is the name followed by "IsShown"; GetIsShown treats a missing key as not shown.
        /// </summary>
        private void SetIsShown(string name)
        {
            PlayerPrefs.SetInt(name+"IsShown", 1);
        }

        private bool GetIsShown(string name)
        {
            return PlayerPrefs.GetInt(name+"IsShown",0) == 1;
        }

        /// <summary>
        /// The IObserver hook is empty here; subclasses can override it.
        /// </summary>
        public virtual void OnObjectChanged(object observable)
        {

        }

        #endregion
    }
}
