using System;
using System.Linq;
using System.Reflection;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library.Network.ClientPackets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    public class NpcTests
    {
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
            return client.Server.Gate.Player(name);
        }

        // The map draws no NPCs to click, so this sends what clicking one sends.
        private static void TalkTo(ClientHarness client, int npc)
        {
            CEnvir.Enqueue(new NPCButton { Key = "@MAIN", ObjectID = Server.GameGate.NpcObjectID(npc) });
        }

        // Clicks the shown label with this text (NPC links throttle clicks to one a second).
        private static void ClickText(ClientHarness client, string text)
        {
            DateTime after = DateTime.UtcNow.AddSeconds(1.1);
            client.Until(() => DateTime.UtcNow > after, "the link throttle");
            Text label = Host.Roots.SelectMany(r => r.GetComponentsInChildren<Text>()).First(t => t.text == text && t.gameObject.activeInHierarchy);
            Host.Click(label.gameObject);
            Host.Frame();
        }

        [Fact]
        public void TalkingToAnNpcShowsItsPageAndItsLinksLeadOnAndClose()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = EnterGame(client, "问路");
                TalkTo(client, 1);
                client.UntilShown("欢迎光临杂货铺。");
                Assert.True(GameScene.Game.NPCBox.Visible);
                Assert.Equal(1, gate.TalkingTo);

                ClickText(client, "购买物品");
                client.Until(() => GameScene.Game.NPCGoodsBox.Visible && GameScene.Game.NPCGoodsBox.Goods.Count == 2, "the NPC's goods");
                client.Until(() => GameScene.Game.NPCCommodityBox.Cells.Count == 3, "the first good's stock");

                ClickText(client, "离开");
                client.Until(() => !GameScene.Game.NPCBox.Visible && gate.TalkingTo == 0, "the dialog closed");
            }
        }
    }
}
