using System;
using System.Collections.Generic;
using System.IO;
using CytaVan.Scene;
using Mivezo.App;
using Mivezo.Scene;
using UnityEngine;

// The game as its host runs it between missions: a fresh engine whose scenes are filled as the host
// fills them (a camera and the scene's controller), the app's model loaded as the splash scene does,
// and the scenes that loaded, in order.
internal static class MenusHost
{
    public static readonly List<string> Loaded = new List<string>();

    public static AppModel Start()
    {
        Loaded.Clear();
        EngineHost.Start(Program.FindResources(), Path.Combine(Path.GetTempPath(), "menus-" + Guid.NewGuid().ToString("N")), name =>
        {
            Loaded.Add(name);
            Program.FillScene(name);
        });
        AppController.Instance.Load();
        return AppController.Instance.Model;
    }

    // Loads a scene through the scene loader, without the loading scene, and lets it start.
    public static void Go<T>() where T : SceneController
    {
        SceneLoader.LoadScene<T>(false);
        Frames(2);
    }

    public static void Frames(int count)
    {
        EngineHost.RunFrames(count, 0.1f);
    }

    public static string ActiveScene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }

    public static string LastLoaded
    {
        get { return Loaded[Loaded.Count - 1]; }
    }

    // The device's Back: pressed for one frame, released the next.
    public static void Back()
    {
        EngineHost.PressKey(KeyCode.Escape);
        Frames(1);
        EngineHost.ReleaseKey(KeyCode.Escape);
        Frames(1);
    }

    // An object as a scene holds it: the components added while it is inactive, the fields the scene
    // sets given before it wakes.
    public static GameObject Object(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type component in components)
        {
            go.AddComponent(component);
        }
        return go;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
