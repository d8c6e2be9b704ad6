/*
 * Drives the pre-level backpack screen. On start it reads the current mission, sends arena levels
 * to a rival-choice object, and fills a horizontal scroll list of recommended items from the level
 * configuration. View button events switch between that list and a special-packs list, go back,
 * load the shop scene or launch the mission scene. Seen flags live in PlayerPrefs under
 * "<name>IsShown" keys: they are written when items or packs are displayed and read to decide
 * which badges appear. Special packs are picked by a stage number derived from which
 * chapter-opening levels are unlocked or completed.
 */
using CytaVan.Core;
using CytaVan.Core.Utils;
using CytaVan.Domain;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Shops;
using Mivezo.Scene.Daily;
using Mivezo.Scene.Game;
using Mivezo.Scene.Multiplayer;
using Mivezo.UI.MapMenu;
using Mivezo.UI.Popup;
using System;
using System.Collections.Generic;
using UnityEngine;
using Mivezo.Scene;
using CytaVan.Domain.Observer;

using Mivezo.EventsCollector.Payload;
using CytaVan.Core.Ads.AM;
using CytaVan;
using Assets.Scripts.Extensions;
using CytaVan.Core.Utils.Domain;
using Mivezo.EventsCollector;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// Also implements IObserver, though its callback takes no action.
    /// </summary>
    public class BackpackController : UIController<BackpackView>, IObserver
    {
        [SerializeField]
        private GameObject _contentRecommended;
        [SerializeField]
        private GameObject _contentSpecialPacks;
        [SerializeField]
        private tk2dUIScrollableArea _scrollableRecommended;
        [SerializeField]
        private tk2dUIScrollableArea _scrollableSpecialPacks;
        [SerializeField]
        private GameObject _recommendedItemPrefab;
        [SerializeField]
        private GameObject _specialPackItemPrefab;
        [SerializeField]
        private GameObject _arenaRivalsChoicePrefab;

        [SerializeField]
        private GameObject _arsenalButtonOn;
        [SerializeField]
        private GameObject _arsenalButtonOff;
        [SerializeField]
        private GameObject _arsenalButtonRoot;

        [SerializeField]
        private GameObject _specialPacksButton;

        [SerializeField]
        private GameObject _badgeRecommended;
        [SerializeField]
        private GameObject _badgeSpecialPacks;

        [SerializeField]
        private GameObject _badgeForSpecialPacks;
        [SerializeField]
        private GameObject _badgeForArsenal;

        /// <summary>
        /// Recommended item controllers keyed by the config's ItemValue. A key that is already
        /// present makes OnRecommended stop, so the list is built once per instance.
        /// </summary>
        private Dictionary<string, RecommendedItemController> _recommendedItems = new Dictionary<string, RecommendedItemController>();

        /// <summary>
        /// The same controllers in creation order, handed to the tutorial object as a list.
        /// </summary>
        private List<RecommendedItemController> _recommendedItemUI = new List<RecommendedItemController>();

        /// <summary>
        /// Special pack controllers keyed by pack Id. Existing entries are reused, not recreated,
        /// when the special-packs tab is opened again.
        /// </summary>
        private Dictionary<string, SpecialPackItemController> _specialPacksItems = new Dictionary<string, SpecialPackItemController>();

        /// <summary>
        /// Both are assigned in OnStart and read by OnRecommended and OnSpecialPacks, so OnStart
        /// must run before either list is built.
        /// </summary>
        private MissionSetting _missionSetting;
        private LevelItem levelItem;

        /// <summary>
        /// Optional. When assigned and active, it receives a StartBackpack message carrying the
        /// recommended controllers.
        /// </summary>
        public GameObject Tutorial;

        public BackpackController()
        {
        }

        protected override void _OnEnable()
        {
            // Each subscription here is removed again in _OnDisable.
            View.OnBackEvent += OnBack;
            View.OnEquipEvent += OnEquip;
            View.OnStartEvent += LoadGameScene;

            View.OnRecommendedEvent += OnRecommended;
            View.OnSpecialPacksEvent += OnSpecialPacks;

            View.OnGameServiceEvent += OnGameService;

            // Controllers that already exist re-attach their buy, upgrade and redraw events here.
            // Controllers created later subscribe themselves in OnRecommended and OnSpecialPacks.
            if (_specialPacksItems.Count > 0)
            {
                foreach (KeyValuePair<string, SpecialPackItemController> spc in _specialPacksItems)
                {
                    spc.Value.View.OnBtnBuyItem += OnSpecialPacksBuy;
                }
            }

            if (_recommendedItems.Count > 0)
            {
                foreach (KeyValuePair<string, RecommendedItemController> ric in _recommendedItems)
                {
                    ric.Value.View.OnBtnBuyItem += OnSpecialPacksBuy;
                    ric.Value.View.OnBtnUpgaradeItemEvent += OnSpecialPacksBuy;
                    ric.Value.View.OnRedrawAllEvent += OnSpecialPacksBuy;
                }
            }

            // Once QuietLawn_2_3 is completed, every enable stores NotificationAllow=1 and starts
            // a push session.
            if (AppController.Instance.Model.GetLevelItem(typeof(QuietLawn_2_3)).Status == LevelStatus.Completed)
            {
                PlayerPrefs.SetInt("NotificationAllow", 1);
                PushManager.Instance.StartSession();
            }

            // Refreshes the special-packs badge for the current stage.
            CheckBadges();
        }

        protected override void _OnDisable()
        {
            View.OnBackEvent -= OnBack;
            View.OnEquipEvent -= OnEquip;
            View.OnStartEvent -= LoadGameScene;

            View.OnRecommendedEvent -= OnRecommended;
            View.OnSpecialPacksEvent -= OnSpecialPacks;

            View.OnGameServiceEvent -= OnGameService;

            foreach (KeyValuePair<string, SpecialPackItemController> spc in _specialPacksItems)
            {
                spc.Value.View.OnBtnBuyItem -= OnSpecialPacksBuy;
            }

            foreach (KeyValuePair<string, RecommendedItemController> ric in _recommendedItems)
            {
                ric.Value.View.OnBtnBuyItem -= OnSpecialPacksBuy;
                ric.Value.View.OnBtnUpgaradeItemEvent -= OnSpecialPacksBuy;
                ric.Value.View.OnRedrawAllEvent -= OnSpecialPacksBuy;
            }
        }

        void OnBack()
        {
            // Clears the selected challenge before returning, so it is not still set on the
            // previous scene.
            GameServiceContext.Instance.SelectedChallenge = null;
            SceneLoader.LoadPrevScene();
        }

        protected override void OnCreate()
        {
        }

        protected override void OnStart()
        {
            // levelItem must be set before the OnRecommended call below, which reads its scene
            // name.
            _missionSetting = AppController.Instance.Model.MissionSetting;

            levelItem = AppController.Instance.Model.GetLevelItem(_missionSetting.Mission);

            // Arena levels show the rival-choice object and deactivate this screen's GameObject.
            // The recommended list below is still built.
            if (levelItem.Type == LevelType.Arena)
            {
                _arenaRivalsChoicePrefab.SetActive(true);
                this.gameObject.SetActive(false);
            }
            else
            {
                _arenaRivalsChoicePrefab.SetActive(false);
            }

            OnRecommended();

            // A mission counts as a challenge when any offered item slot is filled, and then the
            // arsenal and special-packs buttons are hidden. For example, a mission that offers
            // only a blaster hides both buttons.
            var isChallenge = _missionSetting.OfferedArmor != null ||
                _missionSetting.OfferedAssistant != null ||
                _missionSetting.OfferedAttackSlug != null ||
                _missionSetting.OfferedBlaster != null ||
                _missionSetting.OfferedDefenceSlug != null ||
                _missionSetting.OfferedSpecialSlug != null;

            _arsenalButtonRoot.SetActive(!isChallenge);
            _specialPacksButton.SetActive(!isChallenge);

            CheckBadges();
        }

        private static Vector3 CameraSize(Camera cam)
        {
            // The x and y of the result give the visible world width and height: the viewport
            // corner (1,1) minus the corner (0,0).
            Vector3 topRight = cam.ViewportToWorldPoint(Vector3.one);
            Vector3 bottomLeft = cam.ViewportToWorldPoint(Vector3.zero);
            return topRight - bottomLeft;
        }

        private void CheckBadges()
        {
            // Shows the badge if any pack for the stage from GetCurrentLevelId still lacks its
            // "<Name>SpecialIsShown" flag. The arsenal badge is always hidden here.
            List<SpecialPacksConfig> specialBackpacks = GameConfiguration.Instance.SpecialPacksConfiguration.GetSpecialPacksById(GetCurrentLevelId());
            bool show = false;
            foreach (SpecialPacksConfig config in specialBackpacks)
            {
                if (!GetIsShown(config.Name + "Special"))
                {
                    show = true;
                    break;
                }
            }

            _badgeForSpecialPacks.SetActive(show);
            _badgeForArsenal.SetActive(false);
        }

        /// <summary>
        /// Returns true at the first attack, defence or special slug that is bought or unlocked,
        /// marked isShowInStore and not yet flagged as shown. Attack slugs of type Flopper are
        /// skipped. The key is the type name, which matches what OnRecommended writes through
        /// SetIsShown.
        /// </summary>
        private bool CheskSlugsBadges()
        {
            foreach (var slug in AppController.Instance.Model.ShopModel.AttackSlugs)
            {
                var cfg = GameConfiguration.Instance.SlugConfigManager.GetSlugConfiguration(slug.Type);

                if (slug.IsBought || !slug.IsLocked)
                {
                    if (slug.Type != SlugType.Flopper && cfg.isShowInStore)
                    {
                        if (!GetIsShown(slug.Type.ToString()))
                        {
                            return true;
                        }
                    }
                }
            }

            foreach (var slug in AppController.Instance.Model.ShopModel.DefenceSlugs)
            {
                var cfg = GameConfiguration.Instance.SlugConfigManager.GetSlugConfiguration(slug.Type);

                if (slug.IsBought || !slug.IsLocked)
                {
                    if (cfg.isShowInStore)
                    {
                        if (!GetIsShown(slug.Type.ToString()))
                        {
                            return true;
                        }
                    }
                }
            }

            foreach (var slug in AppController.Instance.Model.ShopModel.SpecialSlugs)
            {
                var cfg = GameConfiguration.Instance.SlugConfigManager.GetSlugConfiguration(slug.Type);

                if (slug.IsBought || !slug.IsLocked)
                {
                    if (cfg.isShowInStore)
                    {
                        if (!GetIsShown(slug.Type.ToString()))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the slug rule to assistants: bought or unlocked, shown in store, and not yet
        /// flagged.
        /// </summary>
        private bool CheskAssistantsBadges()
        {
            foreach (var assist in AppController.Instance.Model.ShopModel.Assistants)
            {
                var cfg = GameConfiguration.Instance.UnitConfigurationManager.GetAlliesConfig(assist.Type);

                if (!assist.IsLocked || assist.IsBought)
                {
                    if (cfg.isShowInStore)
                    {
                        if (!GetIsShown(assist.Type.ToString()))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same rule to armors.
        /// </summary>
        private bool CheskArmorBadges()
        {
            foreach (var armor in AppController.Instance.Model.ShopModel.Armors)
            {
                var cfg = GameConfiguration.Instance.ArmorConfigManager.GetArmorConfiguration(armor.Type);

                if (!armor.IsLocked || armor.IsBought)
                {
                    if (cfg.isShowInStore)
                    {
                        if (!GetIsShown(armor.Type.ToString()))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same rule to blasters.
        /// </summary>
        private bool CheskBlastersBadges()
        {
            foreach (var blast in AppController.Instance.Model.ShopModel.Blasters)
            {
                var cfg = GameConfiguration.Instance.BlasterConfigManager.GetBlusterConfiguration(blast.Type);

                if (!blast.IsLocked || blast.IsBought)
                {
                    if (cfg.isShowInStore)
                    {
                        if (!GetIsShown(blast.Type.ToString()))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private void OnRecommended()
        {
            _scrollableRecommended.gameObject.SetActive(true);
            _scrollableSpecialPacks.gameObject.SetActive(false);

            _badgeRecommended.SetActive(true);
            _badgeSpecialPacks.SetActive(false);

            // Only the first recommendation id for the level's scene is used, so an empty list
            // makes the index throw.
            List<string> recommedatnionId = GameConfiguration.Instance.LevelsConfigurationManager.GetLevelRecommendationsList(levelItem.Scene.Name);
            RecommendationConfig recommendConfig = GameConfiguration.Instance.RecommendationConfiguration.GetRecommendationById(recommedatnionId[0]);

            PopupGuideAnnouncementView bonusVieModel = new PopupGuideAnnouncementView();

            // Items sit 2.88 apart starting at x=0, so the content length equals the last item's
            // x. With 4 items the positions are 0, 2.88, 5.76 and 8.64, and the length is 8.64.
            float recommendedScrollableLength = (recommendConfig.Items.Count - 1) * 2.88f;
            _scrollableRecommended.ContentLength = recommendedScrollableLength;

            for (int j = 0; j < recommendConfig.Items.Count; j++)
            {
                var item = recommendConfig.Items[j];

                // A repeated ItemValue logs a warning and returns from the whole method, so later
                // items are skipped and the tutorial message is not sent. On a second call, for
                // example when toggling back to this tab, the first item is already present, so
                // the method only switches visibility.
                if (_recommendedItems.ContainsKey(item.ItemValue))
                {
                    Debug.LogWarning("Already have Key: " + item.ItemValue);
                    return;
                }

                RecommendedItemController ric = CreateNewListRecommendedItem(new Vector3(j * 2.88f, 0, 0));
                _recommendedItems.Add(item.ItemValue, ric);

                ric.View.OnBtnBuyItem += OnSpecialPacksBuy;
                ric.View.OnBtnUpgaradeItemEvent += OnSpecialPacksBuy;
                ric.View.OnRedrawAllEvent += OnSpecialPacksBuy;

                if (item.Type == ItemType.Slug)
                {
                    var slugType = GameConfiguration.Instance.SlugConfigManager.GetSlugTypeByName(item.ItemValue);
                    ric.ShowSlug(slugType, AnnounceItemViewType.Buy, bonusVieModel, item.UpgradeLevel, item.IsRequired);
                    // Marking each displayed item as shown under its type name clears the matching
                    // badge check for that type.
                    SetIsShown(slugType.ToString());
                }
                else if (item.Type == ItemType.Blaster)
                {
                    var blasterType = GameConfiguration.Instance.BlasterConfigManager.GetBlasterTypeByName(item.ItemValue);
                    ric.ShowBlaster(blasterType, AnnounceItemViewType.Buy, bonusVieModel, item.IsRequired);
                    SetIsShown(blasterType.ToString());
                }
                else if (item.Type == ItemType.Armor)
                {
                    var armorType = GameConfiguration.Instance.ArmorConfigManager.GetArmorTypeByName(item.ItemValue);
                    ric.ShowArmor(armorType, AnnounceItemViewType.Buy, bonusVieModel, item.IsRequired);
                    SetIsShown(armorType.ToString());
                }
                else if (item.Type == ItemType.Ally)
                {
                    var armorType = GameConfiguration.Instance.UnitConfigurationManager.GetAssistantTypeByName(item.ItemValue);
                    ric.ShowAlly(armorType, AnnounceItemViewType.Buy, bonusVieModel, item.UpgradeLevel, item.IsRequired);
                    SetIsShown(armorType.ToString());
                }
                else if (item.Type == ItemType.Consumable)
                {
                    var consumable = GameConfiguration.Instance.ConsumableConfigurationManager.GetConsumableTypeByName(item.ItemValue);
                    ric.ShowConsumable(consumable, AnnounceItemViewType.Buy, bonusVieModel, item.UpgradeLevel, item.IsRequired);
                    SetIsShown(consumable.ToString());
                }

                _recommendedItemUI.Add(ric);
            }

            // The tutorial receives only the controllers created in this call sequence, in
            // on-screen order.
            if (Tutorial != null && Tutorial.activeSelf)
            {
                Tutorial.SendMessage("StartBackpack", _recommendedItemUI);
            }
        }


        private void OnSpecialPacks()
        {
            _scrollableRecommended.gameObject.SetActive(false);
            _scrollableSpecialPacks.gameObject.SetActive(true);

            _badgeRecommended.SetActive(false);
            _badgeSpecialPacks.SetActive(true);

            ShopModel shopModel = AppController.Instance.Model.ShopModel;

            // This config is replaced inside the loop by the ShopModel entry for each pack Id.
            string specialPackId = GameConfiguration.Instance.LevelsConfigurationManager.GetLevelSpecialPack(levelItem.Scene.Name);
            SpecialPacksConfig config = GameConfiguration.Instance.SpecialPacksConfiguration.GetSpecialPackById(specialPackId);

            List<SpecialPacksConfig> specialBackpacks = GameConfiguration.Instance.SpecialPacksConfiguration.GetSpecialPacksById(GetCurrentLevelId());

            PopupGuideAnnouncementView bonusVieModel = new PopupGuideAnnouncementView();

            // Packs are spaced 7.28 apart and the content starts shifted left by the full length.
            // For example, 3 packs give a length of 14.56 and a start offset of -14.56.
            float specialPacksScrollableLength = (specialBackpacks.Count - 1) * 7.28f;
            _scrollableSpecialPacks.ContentLength = specialPacksScrollableLength;

            _contentSpecialPacks.transform.localPosition = new Vector3(-specialPacksScrollableLength, 0, 0);

            float _x = 0;
            foreach (var sp in specialBackpacks)
            {
                config = shopModel.GetSpecialPack(sp.Id);
                SpecialPackItemController specialPackController;

                if (_specialPacksItems.ContainsKey(config.Id))
                {
                    Debug.LogWarning("Already have Key: " + config.Id);
                    specialPackController = _specialPacksItems[config.Id];
                }
                else
                {
                    // _x advances only for newly created controllers, so reused ones keep the
                    // position they were given when first created.
                    specialPackController = CreateNewListSpecialPacksItem(new Vector3(_x, 0, 0));
                    specialPackController.View.OnBtnBuyItem += OnSpecialPacksBuy;
                    _specialPacksItems.Add(config.Id, specialPackController);

                    _x += 7.28f;
                }

                // The badge is decided before the flag is written below, so each pack shows its
                // badge on the first visit only.
                specialPackController.View.ShowBadge(!GetIsShown(sp.Name + "Special"));

                specialPackController.ShowItems(config);

                if (!GetIsShown(sp.Name + "Special"))
                {
                    SetIsShown(sp.Name + "Special");
                }
            }

            // Every pack for the stage is now flagged, so the tab badge is hidden.
            _badgeForSpecialPacks.SetActive(false);
        }

        private void OnGameService()
        {
            // Opens the platform game-service view on achievements, with all-time scope.
            GameServiceContext.Instance.ShowGameCenterViewController(GameServiceViewControllerState.Achievements,
                                                                     GameServiceLeaderboardTimeScope.AllTime,
                                                                     null);
        }

        private void OnSpecialPacksBuy()
        {
        }

        /// <summary>
        /// Returns the highest chapter whose opening level is unlocked or completed, checked from 6
        /// down to 2, and defaults to 1. For example, DarkPeriphery_3_1 unlocked while
        /// Deadweed_4_1, GhoulDep_5_1 and Train_6_1 are not gives 3.
        /// </summary>
        protected int GetCurrentLevelId()
        {
            bool _2_1_Start = AppController.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status == LevelStatus.Unlocked || AppController.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status == LevelStatus.Completed;
            bool _3_1_Start = AppController.Instance.Model.GetLevelItem(typeof(DarkPeriphery_3_1)).Status == LevelStatus.Unlocked || AppController.Instance.Model.GetLevelItem(typeof(DarkPeriphery_3_1)).Status == LevelStatus.Completed;
            bool _4_1_Start = AppController.Instance.Model.GetLevelItem(typeof(Deadweed_4_1)).Status == LevelStatus.Unlocked || AppController.Instance.Model.GetLevelItem(typeof(Deadweed_4_1)).Status == LevelStatus.Completed;
            bool _1_5_Start = AppController.Instance.Model.GetLevelItem(typeof(GhoulDep_5_1)).Status == LevelStatus.Unlocked || AppController.Instance.Model.GetLevelItem(typeof(GhoulDep_5_1)).Status == LevelStatus.Completed;
            bool _1_6_Start = AppController.Instance.Model.GetLevelItem(typeof(Train_6_1)).Status == LevelStatus.Unlocked || AppController.Instance.Model.GetLevelItem(typeof(Train_6_1)).Status == LevelStatus.Completed;

            return _1_6_Start ? 6 : _1_5_Start ? 5 : _4_1_Start ? 4 : _3_1_Start ? 3 : _2_1_Start ? 2 : 1;
        }

        /// <summary>
        /// Instantiates an active copy of the prefab under the recommended content, at the given
        /// local position, and returns its controller. GetComponent yields null if the prefab has
        /// no such component.
        /// </summary>
        protected RecommendedItemController CreateNewListRecommendedItem(Vector3 pos)
        {
            GameObject c = GameObject.Instantiate(_recommendedItemPrefab) as GameObject;
            c.SetActive(true);
            c.transform.parent = _contentRecommended.transform;
            c.transform.localPosition = pos;

            return c.GetComponent<RecommendedItemController>();
        }

        /// <summary>
        /// Does the same as above for special packs, under the special-packs content.
        /// </summary>
        protected SpecialPackItemController CreateNewListSpecialPacksItem(Vector3 pos)
        {
            GameObject c = GameObject.Instantiate(_specialPackItemPrefab) as GameObject;
            c.SetActive(true);
            c.transform.parent = _contentSpecialPacks.transform;

            c.transform.localPosition = pos;

            return c.GetComponent<SpecialPackItemController>();
        }

        /// <summary>
        /// Uses whichever level is currently selected in the level list.
        /// </summary>
        void OnEquip()
        {
            Play(LevelItemController.SelectedLevel);
        }

        void Play(LevelItemController item)
        {
            AppModel model = AppController.Instance.Model;

            // With no selected item, the existing mission is kept and only the shop scene loads.
            if (item != null)
            {
                model.MissionSetting.Mission = item.Model.Scene;
            }

            SceneLoader.LoadScene<ShopSceneController>(true);

            if (item != null)
            {
                // Daily scenes leave LevelItem.Current and LevelItem.Last untouched.
                if (item.Model.Scene.BaseType != typeof(DailySceneController))
                {
                    LevelItem.Current = item.Model.Order;
                    LevelItem.Last = item.Model.Order;
                }
            }
        }

        void LoadGameScene()
        {
            MissionSetting model = AppController.Instance.Model.MissionSetting;
            Type baseType = model.Mission;

            // The multiplayer mission goes through the Lobby scene; every other mission type is
            // loaded directly.
            if (AppController.Instance.Model.MissionSetting.Mission == typeof(ScorchedSparksMultiplayer))
            {
                SceneLoader.LoadScene<Lobby>(false);
            }
            else
            {
                SceneLoader.LoadScene(model.Mission, true);
            }
        }

        /// <summary>
        /// Flags are stored as ints under name + "IsShown". A value of 1 means shown, and a missing
        /// key reads as 0, which means not shown.
        /// </summary>
        private void SetIsShown(string name)
        {
            PlayerPrefs.SetInt(name + "IsShown", 1);
        }

        private bool GetIsShown(string name)
        {
            return PlayerPrefs.GetInt(name + "IsShown", 0) == 1;
        }

        #region IObserver

        public virtual void OnObjectChanged(object observable)
        {
        }

        #endregion IObserver
    }
}
