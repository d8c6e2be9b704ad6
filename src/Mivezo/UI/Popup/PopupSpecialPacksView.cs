/*
 * Shows a horizontally scrollable list of special packs for the player's furthest reached world.
 * Show activates the popup and rebuilds the list. Pack items are pooled in a dictionary keyed by
 * pack id, and all pooled items are hidden first. Each visible pack then reuses or creates an item
 * at the next 7.28-unit slot, and the shop model's data is applied to it. Items are never
 * destroyed, so the pool persists across openings.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.Core;
    using CytaVan.UI;
    using Mivezo.App;
    using Mivezo.Configuration;
    using Mivezo.Domain.Game.UI;
    using Mivezo.Domain.Shops;
    using Mivezo.Scene.Game;
    using Mivezo.UI.Shops;

    using System.Collections.Generic;

    using UnityEngine;

    public class PopupSpecialPacksView : PopupView
    {
        [SerializeField]
        private GameObject _contentSpecialPacks;
        [SerializeField]
        private tk2dUIScrollableArea _scrollableSpecialPacks;
        [SerializeField]
        private GameObject _specialPackItemPrefab;

        /// <summary>
        /// Pool of created pack items keyed by pack id; entries are hidden or reused, never
        /// removed.
        /// </summary>
        private Dictionary<string, SpecialPackItemController> _specialPacksItems = new Dictionary<string, SpecialPackItemController>();

        protected override void OnStart()
        {
            gameObject.SetActive(false);
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();
        }

        public void Update()
        {
        }
        public void OnBtnCloseClick()
        {
            Hide();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);

            OnSpecialPacks();
        }

        public override void Close()
        {
            Hide();
        }
        
        private void OnSpecialPacks ()
        {
            _scrollableSpecialPacks.gameObject.SetActive(true);

            var modelLevel = MonoSingleton<AppController>.Instance.Model.GetLevelItem(MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission);
            var modelShop = MonoSingleton<AppController>.Instance.Model.ShopModel;

            string specialPackId = Configuration.GameConfiguration.Instance.LevelsConfigurationManager.GetLevelSpecialPack(modelLevel.Scene.Name);
            SpecialPacksConfig specialPackConfig = Configuration.GameConfiguration.Instance.SpecialPacksConfiguration.GetSpecialPackById(specialPackId);

            // Visible packs are chosen by the world number from GetCurrentLevelId, not by the
            // current mission's level.
            List<SpecialPacksConfig> visibleSpecialPackConfigs = GameConfiguration.Instance.SpecialPacksConfiguration.GetSpecialPacksById(GetCurrentLevelId());

            var guid = new PopupGuideAnnouncementView();

            // Content length spans the gaps between item slots: with three packs it is 2 × 7.28 =
            // 14.56, and shifting the content by -14.56 puts the last slot, at x 14.56, at the
            // scroll origin.
            float length = (visibleSpecialPackConfigs.Count - 1) * 7.28f;
            _scrollableSpecialPacks.ContentLength = length;
            _contentSpecialPacks.transform.localPosition = new Vector3(-length, 0f, 0f);

            float stPos = 0;

            // Hidden first so that pooled items for packs no longer visible stay off.
            foreach (var item in _specialPacksItems.Values)
            {
                item.gameObject.SetActive(false);
            }

            foreach (var config in visibleSpecialPackConfigs)
            {
                // The shop model's entry for the pack, not the listing config, is what the item
                // displays and what it is keyed by.
                specialPackConfig = modelShop.GetSpecialPack(config.Id);

                SpecialPackItemController spItem;

                // A pack id seen before reuses its item, placed at the current position; every
                // pack advances the position.
                if (_specialPacksItems.ContainsKey(specialPackConfig.Id))
                {
                    Debug.LogWarning("Already have Key: " + specialPackConfig.Id);
                    spItem = _specialPacksItems[specialPackConfig.Id];
                    spItem.gameObject.SetActive(true);
                    spItem.transform.localPosition = new Vector3(stPos, 0f, 0f);
                }
                else
                {
                    spItem = CreateNewListSpecialPacksItem(new Vector3(stPos, 0f, 0f));
                    _specialPacksItems.Add(specialPackConfig.Id, spItem);
                }

                stPos += 7.28f;

                spItem.ShowItems(specialPackConfig);
            }
        } 

        protected int GetCurrentLevelId()
        {
            // A world counts as reached when its first level is unlocked or completed.
            bool checkW2 = ((MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status == LevelStatus.Unlocked) || (MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status == LevelStatus.Completed));
            bool checkW3 = ((MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(DarkPeriphery_3_1)).Status == LevelStatus.Unlocked) || (MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(DarkPeriphery_3_1)).Status == LevelStatus.Completed));
            bool checkW4 = ((MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(Deadweed_4_1)).Status == LevelStatus.Unlocked) || (MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(Deadweed_4_1)).Status == LevelStatus.Completed));
            bool checkW5 = ((MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(GhoulDep_5_1)).Status == LevelStatus.Unlocked) || (MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(GhoulDep_5_1)).Status == LevelStatus.Completed));
            bool checkW6 = ((MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(Train_6_1)).Status == LevelStatus.Unlocked) || (MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(Train_6_1)).Status == LevelStatus.Completed));

            // The highest reached world wins: if worlds 2 and 3 are reached but 4 to 6 are not,
            // the result is 3; with none reached it is 1.
            return (checkW6) ? 6 :
                (checkW5) ? 5 :
                (checkW4) ? 4 :
                (checkW3) ? 3 :
                (checkW2) ? 2 : 1;
        }

        protected SpecialPackItemController CreateNewListSpecialPacksItem(Vector3 pos)
        {
            GameObject newObj = Instantiate(_specialPackItemPrefab) as GameObject;
            // Activated explicitly so the copy is visible whatever the prefab's own active state
            // is.
            newObj.SetActive(true);
            newObj.transform.parent = _contentSpecialPacks.transform;
            // Set after parenting, so pos is relative to the content object that scrolls.
            newObj.transform.localPosition = pos;

            // Null if the prefab has no SpecialPackItemController.
            return newObj.GetComponent<SpecialPackItemController>();
        }
    }
}
