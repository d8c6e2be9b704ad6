// Stand-in for the Unity engine: Resources and TextAsset. A TextAsset is read from the resources folder
// that the host sets (src/Resources/<path>.json|.txt|.bytes); any other asset is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _bytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get
            {
                int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        internal static string _folder;
        private static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv" };
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        // A fresh world has none of the last world's prefabs; those still held elsewhere count as destroyed.
        internal static void Reset()
        {
            foreach (GameObject prefab in _prefabs.Values)
            {
                prefab._destroyed = true;
            }
            _prefabs.Clear();
        }

        private static string FindText(string path)
        {
            if (_folder == null)
            {
                return null;
            }
            foreach (string ext in TextExtensions)
            {
                string file = Path.Combine(_folder, path + ext);
                if (File.Exists(file))
                {
                    return file;
                }
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindText(path);
            if (systemTypeInstance == typeof(TextAsset) || (file != null && systemTypeInstance == typeof(Object)))
            {
                if (file == null)
                {
                    return null;
                }
                TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                asset.name = Path.GetFileName(path);
                return asset;
            }
            // A path with no text file gets a blank placeholder here, or null for a type with no
            // public parameterless constructor, where Unity returns null when no asset exists at
            // the path.
            return Placeholder(path, systemTypeInstance);
        }

        private static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab;
                if (!_prefabs.TryGetValue(path, out prefab) || prefab._destroyed)
                {
                    prefab = new GameObject(name);
                    prefab._activeSelf = false;
                    prefab._isAsset = true;
                    Engine.Unregister(prefab);
                    _prefabs[path] = prefab;
                }
                if (typeof(Component).IsAssignableFrom(type))
                {
                    return prefab.GetComponent(type) ?? prefab.AddComponent(type);
                }
                return prefab;
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            Object placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = name;
            return placeholder;
        }

        // Every loaded object of the type, in the scene or not, as an array of that type.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            Object[] found = Engine.AllObjects().Where(type.IsInstanceOfType).ToArray();
            Array result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }
}
