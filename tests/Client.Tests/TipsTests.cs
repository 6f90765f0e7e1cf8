// Tests for the tips texts the screens fetch from the web file host (the server stand-in's file server, as http_proxy).
using System;
using System.IO;
using System.Linq;
using Client.Controls;
using Client.Scenes;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class TipsTests
    {
        [Fact]
        public void TheDailyQuotaTipShowsTheHostedTextAndASecondTapHidesIt()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            using (ClientHarness client = new ClientHarness())
            {
                try
                {
                    Environment.SetEnvironmentVariable("http_proxy", client.Server.Files.Url);
                    string text = File.ReadAllText(Path.Combine(client.Server.Files.Root, "DayQuota.txt"));
                    client.EnterGame("提示");
                    client.Until(() => GameScene.Game.TopButtonArrayBox.DayQuotaImage.gameObject.activeInHierarchy, "the daily quota icon");
                    client.Click("DayQuotaImage");
                    client.Click("DayQuotaTips");
                    UITips box = GameScene.Game.TipsBox;
                    client.Until(() => box.Tips.TipsText.text == text, "the hosted tips text");
                    Assert.True(box.Visible);
                    client.UntilShown("每日额度说明");

                    // Tapping the tip button again closes the tips and clears them.
                    client.Click("DayQuotaTips");
                    Assert.False(box.Visible);
                    Assert.Equal("", box.Tips.TipsText.text);
                }
                finally { Environment.SetEnvironmentVariable("http_proxy", proxy); }
            }
        }
    
        [Fact]
        public void AnNpcHelpLinkOpensTheHelpWindowOnItsAddress()
        {
            string page = Server.GameGate.NpcPages[2];
            using (ClientHarness client = new ClientHarness())
            {
                try
                {
                    Server.GameGate.NpcPages[2] = "有疑问请看帮助。\\<帮助/@HELP:URL:help.example/index.html>\\<离开/@EXIT>";
                    client.EnterGame("帮助");
                    client.Until(() => client.Find("TaskNode5/Button") != null, "the smith's talk row");
                    client.Click("TaskNode5/Button");
                    client.UntilShown("有疑问请看帮助。");
                    DateTime after = DateTime.UtcNow.AddSeconds(1.1);
                    client.Until(() => DateTime.UtcNow > after, "the link throttle");
                    Host.Click(GameScene.Game.NPCBox.GetComponentsInChildren<DXLabel>().First(l => l.Text == "帮助" && l.gameObject.activeInHierarchy).gameObject);
                    Host.Frame();
                    HelpDialog help = GameScene.Game.HelpBpx;
                    Assert.True(help.Visible);
                    Assert.StartsWith("help.example/index.html?username=帮助&serverid=", help.WebView.InitialUrl);
                }
                finally { Server.GameGate.NpcPages[2] = page; }
            }
        }
    }
}
