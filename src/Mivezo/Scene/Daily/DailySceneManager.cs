using System;
using System.Collections.Generic;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene.Game;
using UnityEngine;

namespace Mivezo.Scene.Daily
{
    /// <summary>
    /// The daily missions: each plays one mission on one of the daily maps. The day's daily is
    /// picked by the date from those the player has opened, so it stays the same all day and the
    /// next day brings the next one in turn.
    /// </summary>
    public static class DailySceneManager
    {
        private const string LastDailyKey = "LastDailyMission";

        private static readonly Daily[] _dailies = new Daily[]
        {
            new Daily(typeof(DailyMission_01), typeof(DailyMission_01_Assault_01)),
            new Daily(typeof(DailyMission_02), typeof(DailyMission_02_Defence)),
            new Daily(typeof(DailyMission_03), typeof(DailyMission_03_Assault_01)),
            new Daily(typeof(DailyMission_04), typeof(DailyMission_04_Escort)),
            new Daily(typeof(DailyMission_01), typeof(DailyMission_01_Defence_01)),
            new Daily(typeof(DailyMission_02), typeof(DailyMission_02_Escort)),
            new Daily(typeof(DailyMission_03), typeof(DailyMission_03_Assault_02)),
            new Daily(typeof(DailyMission_04), typeof(DailyMission_04_Defence)),
            new Daily(typeof(DailyMission_01), typeof(DailyMission_01_Escort_01)),
            new Daily(typeof(DailyMission_02), typeof(DailyMission_02_Assault)),
            new Daily(typeof(DailyMission_03), typeof(DailyMission_03_Defence)),
            new Daily(typeof(DailyMission_04), typeof(DailyMission_04_Assault))
        };

        /// <summary>
        /// The day's daily: the open dailies are taken in turn, one a day, counted in days since
        /// the first day of the calendar. With none open it is the first daily, still locked.
        /// </summary>
        public static Daily GetDaily()
        {
            List<Daily> open = GetOpenDailies();
            if (open.Count == 0)
            {
                return _dailies[0];
            }
            long day = DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay;
            return open[(int)(day % open.Count)];
        }

        /// <summary>
        /// True when an open daily is the day's and the player has not been told of it yet.
        /// </summary>
        public static bool IsNewDaily()
        {
            return GetOpenDailies().Count > 0 && PlayerPrefs.GetString(LastDailyKey, string.Empty) != GetDaily().Logic.Name;
        }

        /// <summary>
        /// Marks the day's daily as told to the player.
        /// </summary>
        public static void SetDailyShown()
        {
            PlayerPrefs.SetString(LastDailyKey, GetDaily().Logic.Name);
        }

        /// <summary>
        /// A daily is open once its level is unlocked or completed.
        /// </summary>
        private static List<Daily> GetOpenDailies()
        {
            AppModel model = MonoSingleton<AppController>.Instance.Model;
            List<Daily> open = new List<Daily>();
            foreach (Daily daily in _dailies)
            {
                LevelItem level = model.GetLevelItem(daily.Logic);
                if (level != null && level.Status != LevelStatus.Locked)
                {
                    open.Add(daily);
                }
            }
            return open;
        }
    }
}
