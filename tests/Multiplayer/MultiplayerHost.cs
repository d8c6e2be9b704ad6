using System;
using System.IO;
using System.Reflection;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.UI.Multiplayer;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Tests.Multiplayer
{
    /// <summary>
    /// Builds what the lobby scene holds, as the scene would: a fresh engine over the game's resources, the
    /// app's model, popups with the fields the scene sets.
    /// </summary>
    internal static class MultiplayerHost
    {
        public static AppModel Start()
        {
            if (AppController.IsAlive)
            {
                UnityEngine.Object.DestroyImmediate(AppController.Instance.gameObject);
            }
            if (GameConfiguration.IsAlive)
            {
                UnityEngine.Object.DestroyImmediate(GameConfiguration.Instance.gameObject);
            }
            string data = Path.Combine(Path.GetTempPath(), "multi-test-" + Guid.NewGuid().ToString("N"));
            EngineHost.Start(Program.FindResources(), data, null);
            AppController.Instance.Load();
            return AppController.Instance.Model;
        }

        public static void Frames(int count)
        {
            EngineHost.RunFrames(count, 0.1f);
        }

        public static T Inactive<T>(string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        public static T Child<T>(Component parent, string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go.AddComponent<T>();
        }

        public static GameObject ChildObject(Component parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>
        /// The private game's keypad popup with its code cells, hidden until the lobby shows it.
        /// </summary>
        public static PrivateGameCodeView Keypad(int cells)
        {
            PrivateGameCodeView view = Inactive<PrivateGameCodeView>("PopupPrivateGameCode");
            view.gameObject.AddComponent<PrivateGameCodeController>();
            TextMesh[] nameCells = new TextMesh[cells];
            for (int i = 0; i < cells; i++)
            {
                nameCells[i] = Child<TextMesh>(view, "Cell" + i);
                nameCells[i].text = "_";
            }
            Set(view, "_nameCells", nameCells);
            Set(view, "_readyLights", new tk2dSlicedSprite[0]);
            Set(view, "_enterCode", ChildObject(view, "EnterCode"));
            Set(view, "_instructionCode", ChildObject(view, "InstructionCode"));
            Set(view, "_btnReady", ChildObject(view, "BtnReady"));
            Set(view, "_btnNotReady", ChildObject(view, "BtnNotReady"));
            view.gameObject.SetActive(true);
            return view;
        }

        public static PopupConfirmView ConfirmPopup()
        {
            PopupConfirmView view = Inactive<PopupConfirmView>("PopupConfirm");
            Set(view, "_lblMessage", Child<TextMesh>(view, "Message"));
            view.gameObject.SetActive(true);
            return view;
        }

        public static void Click(Component view, string handler)
        {
            view.gameObject.SendMessage(handler);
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
}
