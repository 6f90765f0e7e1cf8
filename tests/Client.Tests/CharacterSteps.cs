// Test steps for the select scene: sign in on the login screen, choose a server, and reach the character list.
using System;
using System.Linq;
using System.Reflection;
using Client.Controls;
using Client.Envir;
using Client.Envir.SelectEnvir;
using Client.Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Tests
{
    public static class CharacterSteps
    {
        public static SelectScene Select => DXControl.ActiveScene as SelectScene;

        // Signs in as the player does, up to the server list; returns the game login id.
        public static string SignInToServers(this ClientHarness client)
        {
            client.SignIn();
            client.UntilShown("本地一区[流畅]");
            return CEnvir.LoginID;
        }

        // Chooses the first server, starts, and waits for the select server's character list.
        public static void EnterServer(this ClientHarness client)
        {
            // The list opens when no server was chosen before; the chosen one stands otherwise.
            Transform row = Host.Roots.SelectMany(r => r.GetComponentsInChildren<Text>()).Where(t => t.text == "本地一区[流畅]")
                .Select(t => t.transform.parent.Find("AreaButton")).FirstOrDefault(b => b != null);
            if (row != null) Host.Click(row.gameObject);
            client.Click("LoginScene/StartButton");
            client.Until(() => SEEnvir.Connection != null && SEEnvir.Connection.ServerConnected && Select != null && Select.SelectBox.Visible, "the character list");
            string account = CEnvir.LoginID;
            client.Until(() => client.Server.Select.Sessions.TryGetValue(account, out int session) && session == CEnvir.SessionID, "the zone at the select server");
            DateTime replied = DateTime.UtcNow.AddMilliseconds(300);
            client.Until(() => DateTime.UtcNow > replied, "the select server's reply");
        }

        public static void SignInToSelect(this ClientHarness client)
        {
            client.SignInToServers();
            client.EnterServer();
        }

        public static void CreateCharacter(this ClientHarness client, string name, string className = "ClassWarrior")
        {
            client.Click("SelectBox/NewCharacterButton");
            client.Type("CharacterBox/CharacterNameTextBox", name);
            client.Click("CharacterBox/" + className);
            client.Click("CharacterBox/CreateButton");
        }

        // Enters the game with a new character, as the player does; returns the gate's side of it.
        public static Server.GateConnection EnterGame(this ClientHarness client, string name)
        {
            client.SignInToSelect();
            client.CreateCharacter(name);
            client.UntilShown("角色已经创建.");
            client.CloseMessage();
            return client.StartGame(name);
        }

        // Starts the chosen character, through the loading screen's button, into the game scene; returns the gate's side of it.
        public static Server.GateConnection StartGame(this ClientHarness client, string name)
        {
            client.Click("SelectBox/StartButton");
            client.Until(() => DXControl.ActiveScene is SelectToGame loading && loading.buttonImage != null && loading.buttonImage.Enabled, "the game gate's handshake");
            client.Click("SelectToGame/" + ((SelectToGame)DXControl.ActiveScene).buttonImage.name);
            client.Until(() => GameScene.Game != null && GameScene.Game.User != null, "the game scene");
            client.Until(() => client.Server.Gate.Player(name) != null, "the gate");
            return client.Server.Gate.Player(name);
        }

        // The settings' logout: on the 图像 tab of the open settings window, 1.45界面 and 应用.
        public static void SwitchInterface(this ClientHarness client)
        {
            DXConfigWindow config = GameScene.Game.ConfigBox;
            ClientHarness.Tap(config.GraphicsTab.TabButton);
            ClientHarness.Tap(config.InterfaceVersionCheckBox);
            ClientHarness.Tap(config.GetComponentsInChildren<DXButton>().First(b => b.Label.Text == "应用"));
        }

        public static void CloseMessage(this ClientHarness client)
        {
            client.Click("DXMessageBox/OKButton");
        }
    }
}
