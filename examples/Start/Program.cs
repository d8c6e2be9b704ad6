// The host's part, as the engine plays it: it sets the engine stand-in going, fills each scene that
// loads with the scene controller whose [SceneName] names it (on a GameObject, beside a main camera),
// loads the first scene and runs frames. What happens then is the game's own code.
using System;
using System.IO;
using System.Linq;
using CytaVan.Scene;
using UnityEngine;

public static class Program
{
    public const string FirstScene = "SplashScene";

    // The game is made for Android phones: the host plays one.
    public const RuntimePlatform Platform = RuntimePlatform.Android;

    public static int Main(string[] args)
    {
        string dataPath = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(Path.GetTempPath(), "game-data");
        int frames = args.Length > 1 ? int.Parse(args[1]) : 300;
        Application.logMessageReceived += (message, stackTrace, type) => Console.WriteLine("[" + type + "] " + message);
        EngineHost.Start(FindResources(), dataPath, FillScene);
        EngineHost.SetPlatform(Platform);
        Console.WriteLine("Data folder: " + dataPath);
        EngineHost.LoadScene(FirstScene);
        EngineHost.RunFrames(frames, 1f / 30f);
        EngineHost.Quit();
        return 0;
    }

    // The folder src/Resources of the checkout that this program was built from.
    public static string FindResources()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string candidate = Path.Combine(dir.FullName, "src", "Resources");
            if (Directory.Exists(candidate))
            {
                return candidate;
            }
        }
        throw new DirectoryNotFoundException("src/Resources");
    }

    public static void FillScene(string sceneName)
    {
        Console.WriteLine("Scene loaded: " + sceneName);
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Type controller = typeof(SceneController).Assembly.GetTypes().FirstOrDefault(t =>
        {
            SceneNameAttribute attribute = (SceneNameAttribute)Attribute.GetCustomAttribute(t, typeof(SceneNameAttribute), false);
            return attribute != null && attribute.Name == sceneName;
        });
        if (controller != null)
        {
            new GameObject(controller.Name).AddComponent(controller);
        }
    }
}
