using System.Reflection;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class SocialTests
    {

        // Opens an activity's window from the top bar's activity panel, once the open activities have arrived.
        private static void OpenActivity(ClientHarness client, string icon)
        {
            client.Until(() => GameScene.Game.TopButtonArrayBox.FlowerListImage.gameObject.activeInHierarchy, "the open activities' icons");
            client.Click("ActicityImage");
            client.Click(icon);
        }

        private static void Tap(ClientHarness client, Component control)
        {
            Host.Click(control.gameObject);
            Host.Frame();
        }

        [Fact]
        public void BossDungeonsListTheirEntriesAndEnteringCountsOne()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("副本");
                OpenActivity(client, "DungeonImage");
                Dungeon dungeon = GameScene.Game.DungeonBox.dungeon;
                client.Until(() => dungeon.DungeonLeaderText.text == "鹿", "the first daily dungeon");
                Assert.Equal("3/3", dungeon.DungeonCountText.text);
                client.UntilShown("骷髅洞");
                Tap(client, dungeon.IntoButton);
                client.Until(() => dungeon.DungeonCountText.text == "2/3", "one entry counted");
                Assert.Equal(1, gate.BossCopyEntries[2]);

                Tap(client, dungeon.DungeonTypeItems[1].myBtn);
                client.Until(() => dungeon.DungeonLevelText.text == "VIP等级1", "the boss home");
                Assert.False(Host.Errors.Exists(e => e.ToString().Contains("Dungeon")), string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void TheSandCityWarWindowShowsItsRulesAndGoesBack()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("沙城");
                OpenActivity(client, "SendCityImage");
                SandCityWarDialog war = GameScene.Game.SandCityWarBox;
                Assert.True(war.Visible);
                client.UntilShown("虚位以待");
                Tap(client, war.RuleBtn);
                client.UntilShown("攻城时间:");
                Assert.False(war.JoinBtn.Visible);
                Tap(client, war.RetBtn);
                Assert.True(war.JoinBtn.Visible && !war.SiegeTimeLabel1.Visible);
            }
        }

        [Fact]
        public void DailyActivitiesShowTheirTimesAndAnOpenOneCanBeEntered()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("活动");
                OpenActivity(client, "DailyActivityImage");
                DailyActivity daily = GameScene.Game.DailyActivityBox.dailyActivity;
                Assert.True(GameScene.Game.DailyActivityBox.Visible);
                Assert.Equal(5, daily.activtiyButtonItems.Count);
                Assert.Equal("每日", daily.ActivityTime.text);
                Assert.True(daily.CountDown.gameObject.activeSelf);

                Tap(client, daily.activtiyButtonItems[3].myButton);
                Assert.Equal("每周6,7 <color=#09e127>19:00-19:30</color>", daily.ActivityTime.text);
                Tap(client, daily.activtiyButtonItems[0].myButton);
                Tap(client, daily.InToBtn);
                client.Until(() => gate.ActivitiesEntered.Contains(1), "entering the open activity");
                Assert.False(Host.Errors.Exists(e => e.ToString().Contains("Activit")), string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void AFriendRequestIsAcceptedAndAnOfflineFriendCannotBeInvited()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("好友");
                Assert.True(client.Server.Gate.ApplyFriend("剑圣", "好友"));
                client.Until(() => GameScene.Game.BullionBox.ApplyFriedsImg.Visible, "the friend request icon");
                Tap(client, GameScene.Game.BullionBox.ApplyFriedsImg);
                FriendsDialog friends = GameScene.Game.FriendsBox;
                Assert.True(friends.Visible);
                Tap(client, friends.ApplyFriendsTab.TabButton);
                client.Until(() => friends.ApplyFriendsRows.Exists(r => !r.IsDisposed && r.Rank?.FriendName == "剑圣"), "the request's row");
                Tap(client, friends.ApplyFriendsRows.Find(r => !r.IsDisposed && r.Rank?.FriendName == "剑圣").ConfrimButton);
                client.Until(() => client.Server.Gate.FriendsOf.TryGetValue("好友", out var set) && set.Contains("剑圣"), "the friendship");

                Tap(client, friends.FriendsTab.TabButton);
                client.Until(() => friends.FriendsRows.Exists(r => !r.IsDisposed && r.Rank?.FriendName == "剑圣"), "the friend's row");
                client.UntilShown("离线");
                Tap(client, friends.FriendsRows.Find(r => !r.IsDisposed && r.Rank?.FriendName == "剑圣"));
                Tap(client, friends.TeamButton);
                client.UntilShown("好友不在线");
            }
        }

        [Fact]
        public void APlayerSearchFindsTheCharacterAndGivingWithNoFlowersIsRefused()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("寻人");
                client.Until(() => GameScene.Game.TopButtonArrayBox.FlowerListImage.gameObject.activeInHierarchy, "the open activities' icons");
                client.Click("FlowerListImage");
                FlowerList flowers = GameScene.Game.UIFlowerListBox.FlowerList;
                Tap(client, flowers.FlowerGiftListButton);
                Tap(client, flowers.FlowerGiftList.SearchforPlayers);
                SearchforPlayersView search = flowers.FlowerGiftList.SearchforPlayersView;
                Assert.True(search.gameObject.activeInHierarchy);
                Host.Type(search.NameInput.gameObject, "剑圣");
                Tap(client, search.SearchButton);
                client.Until(() => search.Character.text == "剑圣", "the character found");
                Assert.Equal("赠送玫瑰花", search.Give.text);

                Tap(client, search.GiveButton);
                client.UntilShown("您没有赠送物品，请去商城购买");
                client.CloseMessage();
                Host.Type(search.NameInput.gameObject, "无此人");
                Tap(client, search.SearchButton);
                client.Until(() => search.Character.text == "", "no character for an unknown name");
            }
        }
    }
}
