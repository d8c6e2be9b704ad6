using System;
using System.Collections.Generic;
using CytaVan.Domain.Observer;
using CytaVan.Utils;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Shops;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace Mivezo.App
{
    /// <summary>
    /// The app's model: the player's wallet, items, settings and levels. A new player starts from
    /// the new-player data of the resources; the progress is saved to a file under the persistent
    /// data path on every change and read back at the next launch. The announcement setting keeps
    /// its own file.
    /// </summary>
    public class AppModel : IObserver
    {
        private const string SAVE_FILE_NAME = "AppModel.cfg";
        private const string NEW_PLAYER_PATH = "Configs/Player/NewPlayer";

        private static readonly JsonSerializerSettings _jsonSettings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Formatting = Formatting.Indented,
            Converters = new List<JsonConverter> { new StringEnumConverter() }
        };

        [JsonProperty]
        public Wallet Wallet { get; private set; }

        [JsonProperty]
        public ShopModel ShopModel { get; private set; }

        [JsonProperty]
        public MissionSetting MissionSetting { get; private set; }

        [JsonProperty]
        public DuelSetting DuelSetting { get; private set; }

        [JsonProperty]
        public GameSetting GameSetting { get; private set; }

        [JsonProperty]
        public List<LevelItem> Levels { get; private set; }

        [JsonIgnore]
        public AnnouncementSetting AnnouncementSetting { get; private set; }

        /// <summary>
        /// The level played in the scene of that controller class, or null when none is.
        /// </summary>
        public LevelItem GetLevelItem(Type scene)
        {
            return Levels.Find(level => level.IsLevelOf(scene));
        }

        /// <summary>
        /// The level the map shows by that name, or null when none is.
        /// </summary>
        public LevelItem GetLevelItemByLevelName(string levelName)
        {
            return Levels.Find(level => level.Name == levelName);
        }

        /// <summary>
        /// Reads the saved progress over the new-player data. Items and levels that the data has
        /// and the save lacks are added; a save that cannot be read leaves the new-player data.
        /// </summary>
        public static AppModel Load()
        {
            AppModel model = ReadNewPlayer();
            if (IOSystem.IsFileExist(Application.persistentDataPath, SAVE_FILE_NAME))
            {
                try
                {
                    AppModel saved = JsonConvert.DeserializeObject<AppModel>(IOSystem.ReadStrings(Application.persistentDataPath, SAVE_FILE_NAME), _jsonSettings);
                    if (saved != null)
                    {
                        saved.AddMissing(model);
                        model = saved;
                    }
                }
                catch (JsonException exception)
                {
                    Debug.LogError("AppModel: the saved progress cannot be read: " + exception.Message);
                }
            }
            model.MissionSetting.Bind(model.ShopModel);
            model.DuelSetting.Bind(model.ShopModel);
            return model;
        }

        public void Save()
        {
            IOSystem.SaveStrings(Application.persistentDataPath, SAVE_FILE_NAME, JsonConvert.SerializeObject(this, _jsonSettings), false, true);
        }

        /// <summary>
        /// Takes the announcement setting and starts watching every part, so that each change is
        /// saved. The setting is read after the model is in place, as it reads the shop model.
        /// </summary>
        public void StartObserving(AnnouncementSetting announcementSetting)
        {
            AnnouncementSetting = announcementSetting;
            AnnouncementSetting.AddObserver(this);
            Wallet.AddObserver(this);
            ShopModel.ObserveItems();
            ShopModel.AddObserver(this);
            MissionSetting.AddObserver(this);
            DuelSetting.AddObserver(this);
            GameSetting.AddObserver(this);
            foreach (LevelItem level in Levels)
            {
                level.AddObserver(this);
            }
        }

        public void OnObjectChanged(object observable)
        {
            if (observable == AnnouncementSetting)
            {
                AnnouncementSetting.Serialize(AnnouncementSetting);
            }
            else
            {
                Save();
            }
        }

        private static AppModel ReadNewPlayer()
        {
            AppModel model = null;
            TextAsset asset = Resources.Load(NEW_PLAYER_PATH, typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                model = JsonConvert.DeserializeObject<AppModel>(asset.text, _jsonSettings);
            }
            else
            {
                Debug.LogError("AppModel: no new-player data at " + NEW_PLAYER_PATH);
            }
            model = model ?? new AppModel();
            model.AddMissing(new AppModel
            {
                Wallet = new Wallet(),
                ShopModel = new ShopModel(),
                MissionSetting = new MissionSetting(),
                DuelSetting = new DuelSetting(),
                GameSetting = new GameSetting(),
                Levels = new List<LevelItem>()
            });
            return model;
        }

        /// <summary>
        /// Takes from the other model each part this one lacks, and the items and levels it lacks.
        /// </summary>
        private void AddMissing(AppModel other)
        {
            Wallet = Wallet ?? other.Wallet;
            MissionSetting = MissionSetting ?? other.MissionSetting;
            DuelSetting = DuelSetting ?? other.DuelSetting;
            GameSetting = GameSetting ?? other.GameSetting;
            if (ShopModel == null)
            {
                ShopModel = other.ShopModel;
            }
            else
            {
                ShopModel.AddMissingItems(other.ShopModel);
            }
            if (Levels == null)
            {
                Levels = other.Levels;
            }
            else
            {
                foreach (LevelItem level in other.Levels)
                {
                    if (!Levels.Exists(item => item.SceneName == level.SceneName))
                    {
                        Levels.Add(level);
                    }
                }
            }
        }
    }
}
