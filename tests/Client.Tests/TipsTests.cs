// Tests for the tips texts the screens fetch from the web file host (the server stand-in's file server, as http_proxy).
using System;
using System.IO;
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
            // The current http_proxy is saved before the harness is created and restored in
            // finally, so pointing it at the file server for this fact does not carry over into
            // other tests.
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            using (ClientHarness client = new ClientHarness())
            {
                try
                {
                    Environment.SetEnvironmentVariable("http_proxy", client.Server.Files.Url);
                    // The expected text is read from the served file itself, so the test follows
                    // whatever that file holds.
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
                    // Both checks run straight after the click, so closing and clearing must
                    // happen on the tap itself.
                    Assert.False(box.Visible);
                    Assert.Equal("", box.Tips.TipsText.text);
                }
                finally { Environment.SetEnvironmentVariable("http_proxy", proxy); }
            }
        }
    
        [Fact]
        public void AnNpcHelpLinkOpensTheHelpWindowOnItsAddress()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("帮助");
                client.Click("TaskNode6/Button");
                client.UntilShown("行会事务请找我。");
                // The NPC's link text opens the help window, whose address carries the character
                // name; only the start of the address is compared, so the serverid value is not
                // checked.
                NpcTests.ClickText(client, "帮助");
                HelpDialog help = GameScene.Game.HelpBpx;
                Assert.True(help.Visible);
                Assert.StartsWith("help.example/guild.html?username=帮助&serverid=", help.WebView.InitialUrl);
            }
        }
    }
}
