/*
 * Builds the survival menu from a level list: one map item per level named "survival", placed in a
 * horizontal tk2d scroll area, with the built items handed to the tutorial when it is active.
 * While enabled it observes the app model's mission setting and switches the Next button to its on
 * state once a mission is set. Its click handlers only raise events for the controller. Items are
 * built only into an empty container, so a later model apply leaves the existing children
 * unchanged.
 */
using CytaVan.Core;
using CytaVan.Domain.Observer;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.UI;
using Mivezo.UI.Survival;
using UnityEngine;
using System.Collections.Generic;
using Mivezo.UI.InGamePopup;

namespace Mivezo.UI.SurvivalMenu
{
    public class SurvivalMenuView : UIView, IObserver
    {
        #region Members

        [SerializeField]
        private GameObject _mapItemPrefab;
        [SerializeField]
        private tk2dUIScrollableArea _scrollArea;
        [SerializeField]
        private BadgeIconView _challengeCounter;
        [SerializeField]
        private GameObject _saleInStore;
        [SerializeField]
        private GameObject _NextButtonOnState;
        [SerializeField]
        private GameObject _NextButtonOffState;

        /// <summary>
        /// Items in build order, which matches their left-to-right positions; this list is sent to
        /// the tutorial.
        /// </summary>
        private List<SurvivalMapItemView> _rivalItemUI = new List<SurvivalMapItemView>();
        #endregion

        #region Delegates

        public event System.Action OnBackEvent;
        public event System.Action OnBtnGameServiceEvent;
        public event System.Action OnBtnNextClickEvent;

        #endregion

        #region Public Member
        public GameObject Tutorial;
        #endregion

        #region Functions

        void OnEnable()
        {
            MonoSingleton<AppController>.Instance.Model.MissionSetting.AddObserver(this);
        }

        void OnDisable()
        {
            // The singleton may be gone by the time of disable, for example at shutdown, so
            // unregistering is skipped unless it is still alive.
            if (MonoSingleton<AppController>.IsAlive)
            {
                MonoSingleton<AppController>.Instance.Model.MissionSetting.RemoveObserver(this);
            }
        }

        private void OnBtnBackClick()
        {
            // Raising the event only when it has a subscriber avoids calling a null delegate; the
            // other click handlers follow the same pattern.
            if (this.OnBackEvent != null)
            {
                this.OnBackEvent();
            }
        }

        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);
            // The challenge badge is hidden on every apply, whatever the model is.
            _challengeCounter.gameObject.SetActive(false);
            if (model is List<LevelItem>)
            {
                List<LevelItem> modelList = model as List<LevelItem>;
                // Building only into an empty container stops repeat applies from adding duplicate
                // items.
                if (_scrollArea.contentContainer.transform.childCount == 0)
                {
                    var countIndex = 0;
                    for (int i = 0; i < modelList.Count; i++)
                    {
                        // Only levels named "survival" become items. countIndex counts those
                        // items, not i, so skipped entries leave no gaps.
                        if (modelList[i].Name == "survival")
                        {
                            var go = GameObject.Instantiate(_mapItemPrefab) as GameObject;
                            go.transform.parent = _scrollArea.contentContainer.transform;
                            // Items sit 2.88 units apart. With three survival levels they land at
                            // x 0, 2.88 and 5.76, and the content length below becomes 8.64.
                            go.transform.localPosition = new Vector3(countIndex * 2.88f, 0f, 0f);
                            var UI = go.GetComponent<SurvivalMapItemView>();
                            UI.ApplyModel(modelList[i]);
                            _rivalItemUI.Add(UI);
                            countIndex++;
                        }
                    }
                    _scrollArea.ContentLength = countIndex * 2.88f;
                    if (Tutorial != null && Tutorial.activeSelf == true)
                    {
                        // SendMessage calls a StartScene method on the tutorial object's
                        // components, passing the item list; an inactive or unassigned tutorial
                        // gets nothing.
                        Tutorial.SendMessage("StartScene", _rivalItemUI);
                    }
                }
                if (DonDestroyMonoSingleton<GameServiceContext>.Instance.GameServiceChallenges != null && DonDestroyMonoSingleton<GameServiceContext>.Instance.GameServiceChallenges.Count > 0)
                {
                }
            }
        }

        private void OnBtnGameServiceClick()
        {

            if (this.OnBtnGameServiceEvent != null)
            {
                this.OnBtnGameServiceEvent();
            }
        }

        private void OnBtnNextClick()
        {
            if (this.OnBtnNextClickEvent != null)
            {
                this.OnBtnNextClickEvent();
            }
        }

        public void OnObjectChanged(System.Object observable)
        {
            // Only a MissionSetting with a non-null mission changes the buttons, and nothing here
            // switches them back to the off state.
            if (observable is MissionSetting)
            {
                MissionSetting mission = observable as MissionSetting;
                if (mission.Mission != null)
                {
                    _NextButtonOnState.SetActive(true);
                    _NextButtonOffState.SetActive(false);
                }
            }
        }

        #endregion
    }
}
