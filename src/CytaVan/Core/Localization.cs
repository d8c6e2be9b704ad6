using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace CytaVan.Core
{
    /// <summary>
    /// The game's texts by key, read from Resources/Localization/&lt;language&gt; (a JSON object of
    /// key and text), English when the device's language has no file. A key without a text gives
    /// the fallback, or the key itself.
    /// </summary>
    public class Localization : DonDestroyMonoSingleton<Localization>
    {
        private const string DefaultLanguage = "English";

        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        protected override void OnCreate()
        {
            TextAsset asset = Resources.Load("Localization/" + Application.systemLanguage, typeof(TextAsset)) as TextAsset;
            if (asset == null)
            {
                asset = Resources.Load("Localization/" + DefaultLanguage, typeof(TextAsset)) as TextAsset;
            }
            if (asset != null)
            {
                _texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
            }
        }

        public string this[string key]
        {
            get { return GetValueByKey(key); }
        }

        public string GetValueByKey(string key)
        {
            return GetValueByKey(key, key);
        }

        public string GetValueByKey(string key, string fallback)
        {
            string text;
            return key != null && _texts.TryGetValue(key, out text) ? text : fallback;
        }

        /// <summary>
        /// Localizes a text mesh as the scene set it: its text is taken as the key of its text.
        /// </summary>
        public void ConfigTextMesh(TextMesh textMesh)
        {
            if (textMesh != null)
            {
                textMesh.text = GetValueByKey(textMesh.text);
            }
        }

        /// <summary>
        /// Shows the text of the key on the text mesh, followed by the postfix.
        /// </summary>
        public void LocalizeTextMesh(TextMesh textMesh, string key, string postfix)
        {
            if (textMesh != null)
            {
                textMesh.text = GetValueByKey(key) + postfix;
            }
        }

        public static string GetValue(string key)
        {
            return Instance.GetValueByKey(key);
        }

        public static string GetValue(string key, string fallback)
        {
            return Instance.GetValueByKey(key, fallback);
        }
    }
}
