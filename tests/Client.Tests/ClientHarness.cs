// Test helper: starts the client as the player does (LoadGame with its Canvas and Font) under the engine stand-in,
// against the server stand-in on free loopback ports.
using System;
using System.IO;
using Client.Envir;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Tests
{
    public sealed class ClientHarness : IDisposable
    {
        public readonly Server.StandIn Server;

        public ClientHarness(bool withServer = true)
        {
            Host.Reset();
            string data = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", data);
            PlayerPrefs.DeleteAll();
            if (withServer)
            {
                Server = new Server.StandIn(new Server.Settings { LoginPort = 0 });
                Server.Start();
                Config.Port = Server.LoginPort;
            }
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            GameObject startup = new GameObject("LoadGame");
            startup.SetActive(false);
            LoadGame loadGame = startup.AddComponent<LoadGame>();
            loadGame.target = canvas.GetComponent<Canvas>();
            loadGame.font = new Font("Arial");
            startup.SetActive(true);
            Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
        }

        /// <summary>Runs frames, letting the network threads work, until the condition holds (within a time generous enough for a busy machine).</summary>
        public void Until(Func<bool> condition, string what)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(120);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting for " + what + "\n" + Host.Screen() + "\n" + string.Join("\n", Host.Errors));
                Host.Frame();
                System.Threading.Thread.Sleep(5);
            }
        }

        public GameObject Find(string path) => Host.Find(path);

        /// <summary>Taps the object at PATH, as the player's `click` does.</summary>
        public void Click(string path)
        {
            GameObject target = Host.Find(path);
            Assert.True(target != null, "no object " + path + "\n" + Host.Screen());
            Host.Click(target);
            Host.Frame();
        }

        /// <summary>Taps a control the test holds, as the player's `click` does.</summary>
        public static void Tap(Component control)
        {
            Host.Click(control.gameObject);
            Host.Frame();
        }

        /// <summary>Types into the input field at PATH, as the player's `type` does.</summary>
        public void Type(string path, string text)
        {
            GameObject target = Host.Find(path);
            Assert.True(target != null, "no object " + path + "\n" + Host.Screen());
            Host.Type(target, text);
            Host.Frame();
        }

        /// <summary>Runs frames until the screen shows the text.</summary>
        public void UntilShown(string text) => Until(() => Host.Screen().Contains(text), "\"" + text + "\" on the screen");

        public void Dispose()
        {
            CEnvir.Unload();
            Server?.Stop();
            Host.Reset();
        }
    }
}
