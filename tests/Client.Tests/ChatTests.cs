using System.Reflection;
using Client.Controls;
using Client.Scenes;
using Client.Scenes.Views;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class ChatTests
    {
        // Enters the game with a new character, as CharacterTests does; returns the gate's side of it.
        private static Server.GateConnection EnterGame(ClientHarness client, string name)
        {
            typeof(PoolManager).GetField("_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            client.SignInToSelect();
            client.CreateCharacter(name);
            client.UntilShown("角色已经创建.");
            client.CloseMessage();
            client.Click("SelectBox/StartButton");
            client.Until(() => DXControl.ActiveScene is SelectToGame loading && loading.buttonImage != null && loading.buttonImage.Enabled, "the game gate's handshake");
            client.Click("SelectToGame/" + ((SelectToGame)DXControl.ActiveScene).buttonImage.name);
            client.Until(() => GameScene.Game != null && GameScene.Game.User != null, "the game scene");
            client.Until(() => client.Server.Gate.Player(name) != null, "the gate");
            return client.Server.Gate.Player(name);
        }

        private static void Tap(DXControl control)
        {
            Host.Click(control.gameObject);
            Host.Frame();
        }

        private static DXButton Button(string name)
        {
            return (DXButton)typeof(ChatContentDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameScene.Game.ChatContentBox);
        }

        private static void Say(string text)
        {
            ChatContentDialog chat = GameScene.Game.ChatContentBox;
            Host.Type(chat.TextBox.gameObject, text);
            Host.Frame();
            Tap(chat.SendButton);
        }

        [Fact]
        public void ALineSaidReachesTheChatAndTheFiltersPickChannels()
        {
            using (ClientHarness client = new ClientHarness())
            {
                EnterGame(client, "说话");
                ChatContentDialog chat = GameScene.Game.ChatContentBox;
                Say("你好");
                client.UntilShown("说话: 你好");

                Tap(chat.ChatModeButton);
                Tap(Button("ShoutChatMode"));
                Assert.Equal("!", chat.TextBox.TextBox.GetComponent<InputField>().text);
                Say("!大家好");
                client.UntilShown("说话: 大家好");

                Tap(Button("ShoutOption"));
                Assert.False(Host.Screen().Contains("说话: 你好"));
                Assert.Contains("说话: 大家好", Host.Screen());
                Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void AnEmptyLineIsNotSentAndAWhisperToNoOneSaysSo()
        {
            using (ClientHarness client = new ClientHarness())
            {
                EnterGame(client, "独行");
                Say("");
                Say("/无名 在吗");
                client.UntilShown("玩家 无名 不在线.");
                Assert.Single(client.Server.Gate.ChatLog);
            }
        }
    }
}
