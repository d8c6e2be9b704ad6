/*
 * Holds the arena screen's buttons and its sound and music toggles. The button handlers raise the
 * events that ArenaController subscribes to, and the map and menu handlers first report an
 * analytics exit that depends on whether the current level is completed. The toggles switch the
 * GameSetting volumes between zero and the last non-zero value they saw.
 */
using System;
using CytaVan.UI;
using UnityEngine;
using Mivezo.App;
using CytaVan.Core;
using Mivezo.Configuration;
using Mivezo.UI.Utils;
using Mivezo.Domain.Game.UI;
using CytaVan.Core.Managers.Google;
using Mivezo.Domain.Game.Base;
using CytaVan.Plugins;
using CytaVan.Domain.Plugins.Video;
using Mivezo.Domain.Inventory;
using CytaVan.Domain.Specs;
using CytaVan.Domain.IAP;
using CytaVan.Domain.Tracking;
using CytaVan.Domain.Utils;
using Mivezo.Domain.ProfileMenu;
using CytaVan.Domain.Ads;
using Mivezo.UI.Shops;
using Mivezo.App.Spec;
using Mivezo.Domain.App.Settings;

namespace Mivezo.UI.Game
{
    public class ArenaView : UIView
    {
        public event Action OnPlayEvent;
        public event Action OnMainMenuEvent;
        public event Action OnMapEvent;
        public event Action OnRestartEvent;
        public event Action OnBtnGameServiceEvent;
        public event Action OnBackEvent;

        [SerializeField]
        private tk2dUIToggleButton btnSound;
        [SerializeField]
        private tk2dUIToggleButton btnMusic;

        [SerializeField]
        private GameObject _saleInStore;

        private GameSetting _settings;
        /// <summary>
        /// These defaults are the volumes restored when a toggle is turned on and no non-zero
        /// volume has been seen yet.
        /// </summary>
        private float _sfxVolume = 0.57f;
        private float _musicVolume = 0.5f;
        
		protected override void OnStart ()
		{
			_settings = MonoSingleton<AppController>.Instance.Model.GameSetting;
		}
		/// <summary>
		/// Unity calls OnEnable before Start, so the settings may have to be fetched here if
		/// OnStart has not run. Each toggle shows on when its volume is above zero.
		/// </summary>
		private void OnEnable ()
		{
			if (_settings == null)
			{
				_settings = MonoSingleton<AppController>.Instance.Model.GameSetting;
			}
			if (btnMusic != null)
			{
				btnMusic.IsOn = _settings.MusicVolume > 0;
			}

			if (btnSound != null)
			{
				btnSound.IsOn = _settings.SoundFxVolume > 0;
			}

		}
        private void OnBtnMapClick()
        {

            // A completed level is reported as an exit and anything else, including no current
            // level, as an uncompleted level. This happens before the listeners are told.
            LevelItem item = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
            if (item != null && item.Status == LevelStatus.Completed)
            {
                DonDestroyMonoSingleton<AnalyticsManager>.Instance.ExitFromLevel();
            }
            else
            {
                DonDestroyMonoSingleton<AnalyticsManager>.Instance.LevelUncomplete();
            }

            if (OnMapEvent != null)
            {
                OnMapEvent();
            }
        }

        private void OnBtnBackClick()
        {
            if (OnBackEvent != null)
            {
                OnBackEvent();
            }
        }

        private void OnBtnMenuClick()
        {
            LevelItem item = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
            if (item != null && item.Status == LevelStatus.Completed)
            {
                DonDestroyMonoSingleton<AnalyticsManager>.Instance.ExitFromLevel();
            }
            else
            {
                DonDestroyMonoSingleton<AnalyticsManager>.Instance.LevelUncomplete();
            }

            if (OnMainMenuEvent != null)
            {
                OnMainMenuEvent();
            }
        }

        private void OnBtnRestartClick()
        {
            DonDestroyMonoSingleton<AnalyticsManager>.Instance.RestartLevel();
            if (OnRestartEvent != null)
            {
                OnRestartEvent();
            }
        }

        private void OnBtnResumeClick()
        {
            if (OnPlayEvent != null)
            {
                OnPlayEvent();
            }
        }
        private void OnBtnGameServiceClick()
        {
            if (OnBtnGameServiceEvent != null)
            {
                OnBtnGameServiceEvent();
            }
		}
      
        /// <summary>
        /// Turning the toggle off saves the current volume and then sets it to zero, and turning it
        /// on restores the saved value. For example, at 0.8 off gives 0 and on gives 0.8 again. If
        /// the volume was already 0 before the first toggle, turning it on gives 0.5.
        /// </summary>
        private void OnToggleMusic(tk2dUIToggleButton button)
        {

            bool isOn = button.IsOn;
            if (!isOn)
            {
                if (_settings.MusicVolume > 0)
                {
                    _musicVolume = _settings.MusicVolume;
                }
                _settings.MusicVolume = 0f;
            }
            else
            {
                _settings.MusicVolume = _musicVolume;
            }
        }

        /// <summary>
        /// Works the same way as OnToggleMusic for sound effects, with 0.57 as the fallback.
        /// </summary>
        private void OnToggleSound(tk2dUIToggleButton button)
        {
            bool isOn = button.IsOn;
            if (!isOn)
            {
                if (_settings.SoundFxVolume > 0)
                {
                    _sfxVolume = _settings.SoundFxVolume;
                }
                _settings.SoundFxVolume = 0f;
            }
            else
            {
                _settings.SoundFxVolume = _sfxVolume;
            }
        }
	}
}
