/*
 * Shows one survival map entry built from a LevelItem: its localized title, its preview sprite,
 * the best score read from PlayerPrefs and, for one map, a lock. While enabled it observes the
 * shared MissionSetting. Choosing this map marks it ready and raises OnSurvivalSelectBtnClickEvent
 * with its scene type, and any later change of mission to a different scene flips it back to not
 * ready. The select path also clears the selected challenge and writes a PlayerPrefs key named
 * after the scene, which is what later unlocks the EastSurvival_1 entry.
 */
using System;

using CytaVan;
using CytaVan.Core;
using CytaVan.Domain.Observer;
using CytaVan.Scene;
using CytaVan.UI;
using CytaVan.Utils;
using CytaVan.Domain.Langs;

using Mivezo.App;
using Mivezo.Domain.App;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene.Game;
using Mivezo.Scene.Game.MissionExecutor;

using UnityEngine;

namespace Mivezo.UI.Survival
{

	public class SurvivalMapItemView : UIView, IObserver {

        #region Variables

        /// <summary>
        /// Kept across OnApplyModel calls, so a model whose scene has no usable
        /// LeaderBoardIDAttribute keeps the id from the previous model.
        /// </summary>
        string leaderBoardID = string.Empty;
        /// <summary>
        /// The best score read at the last model apply; PlayLevel reports true only when it is
        /// above zero.
        /// </summary>
        int score;
		#endregion //Variables

		#region Properties

        public Action<Type> OnSurvivalSelectBtnClickEvent;

        [SerializeField]
        private TextMesh _mapName;
        [SerializeField]
        private TextMesh _bestScore;
        [SerializeField]
        private GameObject _lockedObject;
        [SerializeField]
        private tk2dSprite _preview;
        [SerializeField]
        private GameObject _unlockedObject;
        [SerializeField]
        private GameObject _needDownload;

        [SerializeField]
        private GameObject _readyState;
        [SerializeField]
        private GameObject _notReadyState;

        LevelItem _levelItem;
		int _challengeCount;

		private bool startLoading = false;

        [SerializeField]
        private tk2dButton[] _curButton;
        /// <summary>
        /// Index must fall within the serialized array, otherwise the access throws
        /// IndexOutOfRangeException.
        /// </summary>
        public tk2dButton CurButton (int Index) {
            return _curButton [Index];
        }

        public bool PlayLevel()
        {
            if (score <= 0)
            {
                return false;
            }
             
            return true;
        }
        #endregion //Properties

        #region Unity interface

		private void OnEnable () {
            AppController.Instance.Model.MissionSetting.AddObserver(this);
		}

		private void OnDisable () {
            // Skips the removal when AppController is no longer alive, for example during
            // teardown.
            if (MonoSingleton<AppController>.IsAlive)
            AppController.Instance.Model.MissionSetting.RemoveObserver(this);
		}

        protected override void OnStart () {
            DonDestroyMonoSingleton<DownloadManager>.Instance.finishedBundleLoading += BundleDownloaded;
        }

        protected override void OnReleaseResource() {
            if (DonDestroyMonoSingleton<DownloadManager>.IsAlive)
                DonDestroyMonoSingleton<DownloadManager>.Instance.finishedBundleLoading -= BundleDownloaded;
        }

		#endregion Unity interface

		#region UIView

		/// <summary>
		/// Models that are not a LevelItem go to the base class and are otherwise ignored.
		/// </summary>
		protected override void OnApplyModel(object model) {
            base.OnApplyModel(model);

            if(model is LevelItem)
            {
                _levelItem = model as LevelItem;

    			SurvivalDescriptionAttribute attribute = Attribute.GetCustomAttribute(_levelItem.Scene, typeof(SurvivalDescriptionAttribute)) as SurvivalDescriptionAttribute;
                LeaderBoardIDAttribute ldID = Attribute.GetCustomAttribute(_levelItem.Scene, typeof(LeaderBoardIDAttribute)) as LeaderBoardIDAttribute;

                if(ldID != null && !string.IsNullOrEmpty(ldID.LeaderBoardId))
                {
                    leaderBoardID = ldID.LeaderBoardId;
                }

                // Best scores are stored per leaderboard id under the survivalBestScore prefix,
                // and a missing key reads as 0.
                string key = "survivalBestScore" + leaderBoardID;
                int bestScore = PlayerPrefs.GetInt(key, 0);
                score = bestScore;

                // Shifts the score's parent left by 0.085 for each digit beyond the first: 7 gives
                // 0 and 1234 gives -0.255.
                float m = -0.085f * (bestScore.ToString().Length - 1);
                _bestScore.transform.parent.localPosition = new Vector3(m, 0, 0);
                _bestScore.text = bestScore.ToString();

                if (attribute != null)
                {
                    // TitleKey is passed as both arguments of the lookup.
                    _mapName.text = MonoSingleton<Localization>.Instance.GetValueByKey(attribute.TitleKey, attribute.TitleKey);

                    _preview.SetSprite(attribute.PreviewKey);
                }

                // Only the EastSurvival_1 lock is updated here. It stays locked until PlayerPrefs
                // holds a key equal to the scene's type name, which OnSelectBtnClick writes; other
                // maps leave _lockedObject as set in the scene.
                if (_levelItem.Scene == typeof(EastSurvival_1)){
                    _lockedObject.SetActive(!PlayerPrefs.HasKey(_levelItem.Scene.Name));
                }
            }
		}

		#endregion //UIView
        #region Observer realization

        #endregion Observer realization

        #region Callbacks

        #region extra functions

        public void OnObjectChanged(object observable)
        {
            if (observable is MissionSetting)
            {
                MissionSetting missionSetting = observable as MissionSetting;
                // This handler only switches to not ready; the ready state is set only by the
                // select click. It expects OnApplyModel to have set _levelItem before any
                // notification arrives.
                if (missionSetting.Mission != _levelItem.Scene)
                {
                    _readyState.SetActive(false);
                    _notReadyState.SetActive(true);
                }
            }
        }

        void OnSelectBtnClick()
        {
            // The ready state is set before the event is raised. The controller then writes this
            // scene into MissionSetting, and because the mission now equals this item's scene,
            // OnObjectChanged leaves the item ready.
            _notReadyState.SetActive(false);
            _readyState.SetActive(true);
            if (OnSurvivalSelectBtnClickEvent != null)
            {
                OnSurvivalSelectBtnClickEvent(_levelItem.Scene);
            }

            // Clears any selected challenge, then records the scene's type name with the value
            // "play"; within this view only the key's presence is checked, for the EastSurvival_1
            // lock.
            DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge = null;
            PlayerPrefs.SetString(_levelItem.Scene.Name, "play");
        }

        private void BundleDownloaded(string bundleName)
        {
        }
        #endregion extra functions

		#endregion Callbacks

    }
}
