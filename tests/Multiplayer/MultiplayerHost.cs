using System;
using System.IO;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo;
using Mivezo.Multiplayer;
using Mivezo.Multiplayer.Lobby;
using Mivezo.UI.Multiplayer;
using Mivezo.UI.Multiplayer.Game;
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
        // fillScene fills each scene as it loads, as the scene's file would.
        public static AppModel Start(Action<string> fillScene = null)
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
            EngineHost.Start(Program.FindResources(), data, fillScene);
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

        /// <summary>
        /// Fills a player card's fields with its name, rank and icon, and the panel of his three slugs.
        /// </summary>
        public static T PlayerCard<T>(T card) where T : PlayerInfoView
        {
            Set(card, "_playerName", Child<TextMesh>(card, "Name"));
            Set(card, "_playerRank", Child<TextMesh>(card, "Rank"));
            Set(card, "_playerIcon", Child<tk2dSprite>(card, "Icon"));
            PlayerSlugsViewController slugs = Child<PlayerSlugsViewController>(card, "Slugs");
            Set(slugs, "_attackSlug", SlugIcon(slugs, "Attack"));
            Set(slugs, "_defenceSlug", SlugIcon(slugs, "Defence"));
            Set(slugs, "_specialSlug", SlugIcon(slugs, "Special"));
            Set(card, "_slugs", slugs);
            return card;
        }

        private static SlugIconViewController SlugIcon(Component parent, string name)
        {
            SlugIconViewController icon = Child<SlugIconViewController>(parent, name);
            Set(icon, "_slugIcon", Child<tk2dSprite>(icon, "Icon"));
            Set(icon, "_badge", Child<TextMesh>(icon, "Badge"));
            return icon;
        }

        /// <summary>
        /// The challenge popup with the foe's card, hidden until a foe comes.
        /// </summary>
        public static PopupChallengeView ChallengePopup()
        {
            PopupChallengeView challenge = Inactive<PopupChallengeView>("PopupChallenge");
            challenge.gameObject.AddComponent<PopupChallengeController>();
            Set(challenge, "_playerInfo", PlayerCard(Child<PlayerInfoView>(challenge, "Foe")));
            Set(challenge, "_acceptView", ChildObject(challenge, "Accept"));
            Set(challenge, "_rejectView", ChildObject(challenge, "Reject"));
            challenge.gameObject.SetActive(true);
            return challenge;
        }

        /// <summary>
        /// The lobby's network object: connector, matchmaking, lobby client and the network manager, which
        /// connects on its first frame.
        /// </summary>
        public static NetworkManager Network()
        {
            GameObject network = new GameObject("Network");
            network.SetActive(false);
            NetworkConnector connector = network.AddComponent<NetworkConnector>();
            network.AddComponent<Matchmaking>();
            LobbyManager lobby = network.AddComponent<LobbyManager>();
            NetworkManager manager = network.AddComponent<NetworkManager>();
            Set(manager, "_connector", connector);
            Set(manager, "lobbyManager", lobby);
            network.SetActive(true);
            return manager;
        }

        /// <summary>
        /// The player signed in to the game service, as at the game's start.
        /// </summary>
        public static void SignIn()
        {
            GameServiceContext signIn = GameServiceContext.Instance;
            Frames(3);
            if (!signIn.IsPlayerAuthenticated())
            {
                throw new InvalidOperationException("The game service did not sign the player in.");
            }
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
            Scene.Set(target, field, value);
        }

        public static T Get<T>(object target, string field)
        {
            return Scene.Get<T>(target, field);
        }
    }
}
