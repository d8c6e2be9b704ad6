/*
 * Base class for health configurations stored as JSON under Application.persistentDataPath. Load
 * reads the file through LoadFromJSON or falls back to InitDefaultValues. Lookups load on demand
 * and add any missing key. Save writes the output of GetJSONObject and then raises OnUpdateValues.
 * Subclasses supply the file name and the three JSON and default hooks.
 */
using System;
using CytaVan.Utils;
using CytaVan.Core;
using System.Collections.Generic;

namespace Mivezo.Domain.Game.HealthRestoration
{
    using System.IO;
    using UnityEngine;

    public abstract class AbstractHealthConfiguration
    {
        public event Action OnUpdateValues;

        public bool IsLoaded { get; protected set; }

        protected abstract string CONFIGURATION_FILE_NAME { get; }

        public void Initialize()
        {
            Load();
        }
        
        protected AbstractHealthData GetHealthConfiguration<K>(K key, ref Dictionary<K, RestoreHealthData> config)
        {
            // The lazy load lets lookups work before Initialize; calling Initialize or Load again
            // reloads and replaces the subclass's data.
            if (IsLoaded == false)
            {
                Load();
            }
            
            // A missing key gets a fresh RestoreHealthData added to the dictionary, which is
            // written to disk only on the next Save.
            if (config.ContainsKey(key) == false)
            {
                Debug.LogWarning("Health configuration doesn't contains key:" + key);
                Debug.LogWarning("Create new config for " + key);
                var healthData = new RestoreHealthData();
                config.Add(key, healthData);
                return healthData;
            }

            return config[key];
        }

        protected void Load()
        {
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName(CONFIGURATION_FILE_NAME)))
            {
                var loadedJSON = IOSystem.ReadStrings(Application.persistentDataPath, Path.GetFileName(CONFIGURATION_FILE_NAME));
                LoadFromJSON(loadedJSON);
            }
            else
            {
                InitDefaultValues();
            }
            // Set on both branches, so a missing file still counts as loaded.
            IsLoaded = true;
        }

        public void Save()
        {
            string jsonObject = GetJSONObject();
            IOSystem.SaveStrings(Application.persistentDataPath, CONFIGURATION_FILE_NAME, jsonObject, false, true);
            // Listeners are notified only after the values have been handed to SaveStrings.
            RaiseOnUpdateValues();
        }

        public void RaiseOnUpdateValues()
        {
            if (OnUpdateValues != null)
            {
                OnUpdateValues();
            }
        }

        protected abstract void LoadFromJSON(string str);
        
        protected abstract string GetJSONObject();

        protected abstract void InitDefaultValues();
    }
}
