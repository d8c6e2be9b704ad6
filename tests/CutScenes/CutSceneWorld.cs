using System;
using System.IO;
using UnityEngine;

namespace Tests.CutScenes
{
    /// <summary>
    /// What a level or menu scene holds around its cut scenes, made as the scene would make it, over a fresh engine
    /// with its own data folder; the rest is the shared Scene helper.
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
            Scene.Frames(count, deltaTime);
        }

        public static T Inactive<T>(string name) where T : Component
        {
            return Scene.Inactive<T>(name);
        }

        public static Collider Collider(string tag)
        {
            return Scene.Collider(tag);
        }

        public static void Set(object target, string field, object value)
        {
            Scene.Set(target, field, value);
        }

        public static T Get<T>(object target, string field)
        {
            return Scene.Get<T>(target, field);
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
    }
}
