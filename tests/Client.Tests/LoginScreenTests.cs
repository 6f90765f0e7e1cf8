/*
 * Plays the login screen end to end against the harness's server: notices shown on connect, the
 * server list after sign-in, the boxes for a rejected key and a banned account, choosing a zone,
 * and starting the game. Starting downloads the game data and moves to character select. List rows
 * are found by their visible text because all rows share the same object names.
 */
using System.Linq;
using Client.Envir;
using Client.Envir.LoginEnvir;
using Library;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    public class LoginScreenTests
    {
        // Taps the BUTTON of the list row whose text is TEXT (rows of a list share their names).
        private static void ClickRow(ClientHarness client, string text, string button)
        {
            // Takes the first Text under any root whose text matches exactly, so two rows with the
            // same text resolve to the first. The button is looked up among the label's siblings
            // under the row, and one frame is run so the click is handled before the caller checks
            // the screen.
            Text label = Host.Roots.SelectMany(r => r.GetComponentsInChildren<Text>()).FirstOrDefault(t => t.text == text);
            Assert.True(label != null, "no row " + text + "\n" + Host.Screen());
            Host.Click(label.transform.parent.Find(button).gameObject);
            Host.Frame();
        }

        [Fact]
        public void NoticesShowOnConnectAndATitleShowsItsText()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.UntilShown("测试服务器公告");
                ClickRow(client, "更新", "TitleButton");
                client.UntilShown("本版本可登录、选择服务器、创建角色并进入游戏。");
                Assert.True(Host.Screen().Contains("版本更新说明"));
                Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void GameLoginShowsTheServerList()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.SignIn();
                client.UntilShown("本地一区[流畅]");
                Assert.True(Host.Screen().Contains("本地二区[繁忙]"));
                Assert.True(Host.Screen().Contains("测试服务器"));
                Assert.Null(client.Find("LoginView/Login"));
                Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void AStaleKeyAndABannedAccountShowTheirBoxes()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.UntilLoginForm();
                string key = SDKManager.instance.PassWord;
                // A key the server does not hold makes sign-in fail with the wrong-password box;
                // the real key is put back before the second try.
                SDKManager.instance.PassWord = "stale";
                client.SignIn();
                client.UntilShown("密码错误.");

                SDKManager.instance.PassWord = key;
                // Only this client's login ID is refused; the reply carries a ban, its reason and
                // a duration, which the box shows as the reason and duration lines checked below.
                client.Server.Login.SignInState = (uid, token) => uid == CEnvir.LoginID ? "banned:使用外挂:3723" : null;
                client.Click("OKButton");
                client.Click("TrumpetNodeItem/JoinBtn");
                client.UntilShown("原因: 使用外挂");
                Assert.True(Host.Screen().Contains("持续时间: 1 小时, 2 分钟"));
                // A banned account never reaches the server list.
                Assert.Null(client.Find("ChoiceServerDialog"));
            }
        }

        [Fact]
        public void ChoosingAServerNamesItAndStartingWithoutOneReopensTheList()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.SignIn();
                client.UntilShown("本地一区[流畅]");
                client.Click("ChoiceServerDialog/CloseButton");
                Assert.Null(client.Find("ChoiceServerDialog"));
                // With no zone chosen, Start reopens the server list instead of starting.
                client.Click("StartButton");
                Assert.NotNull(client.Find("ChoiceServerDialog"));

                // Choosing a group replaces the zone rows with that group's zones, so the first
                // group's zones are gone.
                ClickRow(client, "测试服务器", "AreaButton");
                client.UntilShown("测试一区[满员]");
                Assert.False(Host.Screen().Contains("本地一区"));
                ClickRow(client, "测试二区[关闭]", "AreaButton");
                // Picking a zone closes the list, stores the zone's label as the chosen server and
                // shows it on the choice button, which reopens the list.
                Assert.Null(client.Find("ChoiceServerDialog"));
                Assert.Equal("测试二区[关闭]", ServerDataManager.instance.choiseServer.getServerState);
                client.UntilShown("ChoiceServerbtn [click]\n      Label \"测试二区[关闭]\"");
                client.Click("ChoiceServerbtn");
                Assert.NotNull(client.Find("ChoiceServerDialog"));
            }
        }

        [Fact]
        public void StartingDownloadsTheGameDataThenTheZoneIsChosen()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.SignIn();
                client.UntilShown("本地一区[流畅]");
                ClickRow(client, "本地一区[流畅]", "AreaButton");
                client.Click("StartButton");
                client.Until(() => client.Find("SelectScene/SelectBox") != null, "the character list");

                // A progress of 1 means the data download finished; the lists below are the test
                // server's data, checked by sample entries and counts.
                Assert.Equal(1f, Config.ProgressBarNumber);
                Assert.True(Globals.MapInfoList.Any(m => m.Description == "比奇城"));
                Assert.True(Globals.NPCInfoList.Any(n => n.NPCName == "铁匠" && n.Region.Map.Description == "比奇城"));
                Assert.True(Globals.ItemInfoList.Any(i => i.ItemName == "木剑"));
                Assert.Equal("金币", Globals.GoldInfo.ItemName);
                Assert.True(Globals.MonsterInfoList.Any(m => m.MonsterName == "骷髅"));
                Assert.Equal(2, Globals.MagicInfoList.Count);
                Assert.Equal("沙巴克", Globals.CastleInfoList[0].Name);
                Assert.Equal(1, Globals.MapRegionInfoList.Count);
                Assert.Equal(1, Globals.CompanionInfoList.Count);
                Assert.Equal(2, Globals.CompanionLevelInfoList.Count);
                Assert.Equal(1, Globals.CompanionSkillInfoList.Count);
                Assert.Equal(1, Globals.MovementInfoList.Count);
                Assert.Equal(1, Globals.StoreInfoList.Count);

                // The client ends on the select stage for server 1, with a session the login
                // server accepts and no login connection left.
                Assert.Equal(GameStage.Select, CEnvir.Stage);
                Assert.Equal(1, CEnvir.ServerID);
                Assert.True(client.Server.Login.CheckSession(CEnvir.LoginID, CEnvir.SessionID));
                Assert.Null(LOGEnvir.Connection);
                Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
            }
        }
    }
}
