using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// Tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Sets up what a scene would: a fresh engine, objects, components and the fields the scene sets.
internal static class Scene
{
    public static readonly string ResourcesFolder = Program.FindResources();

    public static void Start()
    {
        EngineHost.Start(ResourcesFolder, null, null);
    }

    public static void Frames(int count, float deltaTime = 0.1f)
    {
        EngineHost.RunFrames(count, deltaTime);
    }

    // An inactive object with the component, so fields can be set before Awake, as a scene does.
    public static T Inactive<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    public static GameObject Object(string name)
    {
        return new GameObject(name);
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

// Stands in for a scene object that a trigger sends its message to.
public class MessageReceiver : MonoBehaviour
{
    public int Received;

    private void OpenDoor()
    {
        Received++;
    }
}
