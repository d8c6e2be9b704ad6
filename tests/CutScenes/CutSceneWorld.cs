using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Tests.CutScenes
{
    /// <summary>
    /// What a level or menu scene holds around its cut scenes, made as the scene would make it, over a fresh engine.
    /// </summary>
    internal static class CutSceneWorld
    {
        public static void Start()
        {
            string data = Path.Combine(Path.GetTempPath(), "cutscenes-test-" + Guid.NewGuid().ToString("N"));
            EngineHost.Start(Program.FindResources(), data, null);
        }

        public static void Frames(int count, float deltaTime = 0.1f)
        {
            EngineHost.RunFrames(count, deltaTime);
        }

        /// <summary>
        /// An inactive object with the component, so the scene's fields can be set before Awake.
        /// </summary>
        public static T Inactive<T>(string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        public static Collider Collider(string tag)
        {
            GameObject go = new GameObject(tag);
            go.tag = tag;
            return go.AddComponent<Collider>();
        }

        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target, field).GetValue(target);
        }

        /// <summary>
        /// A material of the named shader, as the scene's assets would load it.
        /// </summary>
        public static Material Material(string shaderName)
        {
            Shader shader = (Shader)Activator.CreateInstance(typeof(Shader), true);
            shader.name = shaderName;
            return new Material(shader);
        }

        private static FieldInfo Field(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    return f;
                }
            }
            throw new ArgumentException("No field " + name + " on " + target.GetType().Name);
        }
    }
}
