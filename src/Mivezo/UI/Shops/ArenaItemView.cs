/*
 * Draws one rival card and decides which status it shows. UpdateItem picks Acquired for the foe
 * currently equipped in DuelSetting, Locked while the level that unlocks the boss is not
 * completed, and otherwise New until the card has been marked shown in PlayerPrefs. The equip
 * click lets the controller change the foe, then asks for the previous foe's card to be refreshed
 * and refreshes this one.
 */
using System;
using CytaVan.UI;
using Mivezo.App;
using CytaVan.UI.Localization;
using UnityEngine;
using Mivezo.Configuration;
using Mivezo.Domain.Inventory;
using Mivezo.Domain.Shops;
using CytaVan.Core.Input;
using Mivezo.Domain;
using CytaVan.Domain.IAP;
using CytaVan.Plugins;
using CytaVan.Domain.Plugins.Video;
using Mivezo.UI.Utils;
using CytaVan.Domain.Inventory;
using CytaVan.Core;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.App.Settings;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// Describes status and properties of an Item in an Item list.
    /// </summary>
    [Serializable]
    public struct ArenaItemStatus
    {
        #region public --- METHODS
        public GameObject ReadyStatus;
        public GameObject LockedStatus;
        public GameObject NewStatus;
        public GameObject EquipStatus;
        public GameObject BackgroundNormal;
        public GameObject BackgroundNew;
        /// <summary>
        /// Hides all six objects and then enables the set for the status: New shows the new marker,
        /// the equip marker and the new background. None, or any other value, leaves everything
        /// hidden.
        /// </summary>
        public void SetStatus (ArenaItemViewType status)
        {
            LockedStatus.SetActive(false);
            ReadyStatus.SetActive(false);
            EquipStatus.SetActive(false);
            NewStatus.SetActive(false);
            BackgroundNormal.SetActive(false);
            BackgroundNew.SetActive(false);

            switch (status)
            {
                case ArenaItemViewType.Acquired:
                    {
                        ReadyStatus.SetActive(true);
                        BackgroundNormal.SetActive(true);
                        break;
                    }
                case ArenaItemViewType.NeedEquip:
                    {
                        EquipStatus.SetActive(true);
                        BackgroundNormal.SetActive(true);
                        break;
                    }
                case ArenaItemViewType.Locked:
                    {
                        LockedStatus.SetActive(true);
                        BackgroundNormal.SetActive(true);
                        break;
                    }
                case ArenaItemViewType.New:
                    {
                        NewStatus.SetActive(true);
                        EquipStatus.SetActive(true);
                        BackgroundNew.SetActive(true);
                        break;
                    }
            }
        }
        #endregion
    }
    public class ArenaItemView : UIView
    {
        public Action OnBtnEquipItem;
        public Action<string> OnUpdateRivals;

        [SerializeField]
        private GameObject _information;

        [SerializeField]
        private GameObject _menu;

        [SerializeField]
        private ArenaItemStatus _status;

        private bool _curInfoState;

        [SerializeField]
        private TextMesh _title;

        [SerializeField]
        private TextMesh _description;
        
        [SerializeField]
        private TextMesh _lockedText;

        [SerializeField]
        private tk2dSprite _itemPreview;

        protected EnemyType _itemValue;

        public EnemyType ItemValue { get {return _itemValue;} }

        protected FoeItem _item;

        [SerializeField]
        private tk2dButton[] _curButton;

        protected ArenaItemViewType _itemViewType = ArenaItemViewType.None;

        public ArenaItemViewType ItemViewType
        {
            get { return _itemViewType; }
            set
            {
                _itemViewType = value;
            }
        }

        public FoeItem Item
        {
            get { return _item; }
            set
            {
                _item = value;
            }
        }
        public tk2dButton CurButton(int Index)
        {
            return _curButton[Index];
        }

        public void ShowEnemy(EnemyType type)
        {
            _itemValue = type;

            // This boss is marked shown the first time it is displayed, so its card never gets the
            // New status.
            if (_itemValue == EnemyType.BossPronto && !GetIsShown(_itemValue.ToString()))
            {
                SetIsShown(_itemValue.ToString());
            }

            FoeConfig config = MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetFoesConfig(type);

            _title.text = CytaVan.Core.Localization.GetValue(config.title, string.Empty);
            _description.text = CytaVan.Core.Localization.GetValue(config.description, string.Empty);

            string spriteName = SpriteNamesHelper.GetFoeSpriteName(type);
            _itemPreview.SetSprite(spriteName);
            UpdateItem();
        }

        public void UpdateForTutor()
        {
            _status.SetStatus(_itemViewType);
        }

        /// <summary>
        /// The first check compares references, so only the same FoeItem instance held by
        /// DuelSetting counts as equipped. If no level is found for the unlock, the card counts as
        /// unlocked, and the locked text keeps its previous content.
        /// </summary>
        public void UpdateItem()
        {
            DuelSetting _duelSetting = MonoSingleton<AppController>.Instance.Model.DuelSetting;
            if (_item == _duelSetting.Foe)
            {
                _itemViewType = ArenaItemViewType.Acquired;
            }
            else{
                 string levelName = MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelWhenBossWillUnlocked(_itemValue.ToString());

                LevelItem levelItem = MonoSingleton<AppController>.Instance.Model.GetLevelItemByLevelName(levelName);
                bool isLockedBoss = false;
                if (levelItem != null)
                {
                    isLockedBoss = levelItem.Status != LevelStatus.Completed;

                    _lockedText.text = MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("menu_item_unlock_title") + levelItem.Name;
                }
                
                if (!isLockedBoss)
                {
                    _itemViewType = GetIsShown(_itemValue.ToString()) ? ArenaItemViewType.Acquired : ArenaItemViewType.New;
                }
                else
                {
                    _itemViewType = ArenaItemViewType.Locked;
                }
            }

            _status.SetStatus(_itemViewType);
        }

        /// <summary>
        /// The old foe is read before OnBtnEquipItem runs, because the controller's handler
        /// replaces DuelSetting.Foe. The card that was equipped before can then be refreshed by its
        /// type name. Marking the card shown before UpdateItem means it will no longer show as New.
        /// </summary>
        public void OnEquipButtonClick()
        {
            DuelSetting _duelSetting = MonoSingleton<AppController>.Instance.Model.DuelSetting;
            FoeItem OldFoe = _duelSetting.Foe;
            if (OnBtnEquipItem != null)
            {
                OnBtnEquipItem();
            }
            if (OldFoe != null && OnUpdateRivals != null)
            {
                OnUpdateRivals(OldFoe.Type);
            }
            if (!GetIsShown(_itemValue.ToString()))
            {
                SetIsShown(_itemValue.ToString());
            }
            UpdateItem();
        }
        public void OnInfoBtnClick()
        {
            _curInfoState = !_curInfoState;
            
            _information.SetActive(_curInfoState);
            _menu.SetActive(!_curInfoState);
        }

        /// <summary>
        /// The PlayerPrefs key is the boss name followed by "IsShown", for example
        /// "BossProntoIsShown". A value of 1 means shown, and a missing key reads as 0.
        /// </summary>
        private void SetIsShown(string arenaBoss)
        {
            PlayerPrefs.SetInt(arenaBoss + "IsShown", 1);
        }

        private bool GetIsShown(string arenaBoss)
        {
            return PlayerPrefs.GetInt(arenaBoss + "IsShown", 0) == 1;
        }
    }
}
