using System;
using System.IO;
using Mivezo.Game.Units.Mechanisms.Spline;
using UnityEngine;

namespace Tests.Missions
{
    /// <summary>
    /// What a level scene would hold, made as the scene would make it, over a fresh engine.
    /// </summary>
    internal static class MissionWorld
    {
        public static string DataFolder { get; private set; }

        public static void Start()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "missions-test-" + Guid.NewGuid().ToString("N"));
            EngineHost.Start(Program.FindResources(), DataFolder, null);
        }

        public static void Frames(int count, float deltaTime = 0.1f)
        {
            EngineHost.RunFrames(count, deltaTime);
        }

        public static GameObject Object(string name)
        {
            return new GameObject(name);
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

        /// <summary>
        /// The same for a component class the game keeps to itself, by its full name.
        /// </summary>
        public static Component Inactive(string typeName, string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent(typeof(Mivezo.App.AppController).Assembly.GetType(typeName, true));
        }

        public static Collider Collider(string tag, string layer)
        {
            GameObject go = new GameObject(tag);
            go.tag = tag;
            go.layer = LayerMask.NameToLayer(layer);
            return go.AddComponent<Collider>();
        }

        /// <summary>
        /// A team at the origin whose path runs straight to the given point.
        /// </summary>
        public static TeamController Team(Vector3 end)
        {
            Transform point = new GameObject("PathEnd").transform;
            point.position = end;
            TeamController team = Inactive<TeamController>("Team");
            Scene.Set(team, "_path", new[] { point });
            team.gameObject.SetActive(true);
            return team;
        }
    }
}
