// Stand-in for the Unity engine: PlayerPrefs, kept in memory and saved on Save (and on quit) to a plain
// text file, PlayerPrefs.txt under Application.persistentDataPath: one "type<TAB>key<TAB>value" line a key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        private static string _loadedFrom;

        internal static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        /// <summary>
        /// Unlike Unity, this store depends on Application.persistentDataPath: when that path
        /// changes, the values are reloaded from the new file and unsaved ones are lost.
        /// </summary>
        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    Load();
                }
                return _values;
            }
        }

        private static void Load()
        {
            _values = new Dictionary<string, object>();
            _loadedFrom = FilePath;
            if (!File.Exists(_loadedFrom))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(_loadedFrom, Encoding.UTF8))
            {
                string[] parts = line.Split(new[] { '\t' }, 3);
                if (parts.Length < 3)
                {
                    continue;
                }
                string value = Unescape(parts[2]);
                if (parts[0] == "int")
                {
                    _values[parts[1]] = int.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "float")
                {
                    _values[parts[1]] = float.Parse(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    _values[parts[1]] = value;
                }
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        /// <summary>
        /// Not in Unity: this drops the in-memory values, so the next access reads the file again
        /// and any unsaved changes are gone.
        /// </summary>
        internal static void Forget()
        {
            _values = null;
        }
    }
}
