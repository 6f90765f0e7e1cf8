/*
 * Drives the logged-in client through its social and activity windows, with one xUnit fact per
 * feature and each fact inside its own ClientHarness that is disposed at the end. Each fact enters
 * the game under its own character name and gets back a gate connection, and its recorded state
 * (entries, worn title, gold bars, flowers) is checked beside the texts on screen. Windows are
 * reached by clicking named objects or tapping controls. Every change that depends on a reply is
 * awaited with Until before it is asserted. Several facts end by failing if any logged error
 * mentions their feature, with all errors joined as the message.
 */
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
            // Both helpers wait for the flower icon to become visible, taking that as the sign
            // that the activity list has arrived; this helper then clicks the activity panel open
            // before clicking the given icon inside it.
            client.Until(() => GameScene.Game.TopButtonArrayBox.FlowerListImage.gameObject.activeInHierarchy, "the open activities' icons");
            client.Click("ActicityImage");
            client.Click(icon);
        }

        // Opens the flower window from its top-bar icon, once the open activities have arrived.
        private static void OpenFlowers(ClientHarness client)
        {
            client.Until(() => GameScene.Game.TopButtonArrayBox.FlowerListImage.gameObject.activeInHierarchy, "the open activities' icons");
            client.Click("FlowerListImage");
        }

        [Fact]
        public void BossDungeonsListTheirEntriesAndEnteringCountsOne()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("副本");
                OpenActivity(client, "DungeonImage");
                Dungeon dungeon = GameScene.Game.DungeonBox.dungeon;
                // Waiting for the first dungeon's leader text makes sure the list has been
                // received before the entry count is read, and that count must start full at 3/3.
                client.Until(() => dungeon.DungeonLeaderText.text == "鹿", "the first daily dungeon");
                Assert.Equal("3/3", dungeon.DungeonCountText.text);
                client.UntilShown("骷髅洞");
                // One entry must lower the shown count from 3/3 to 2/3, and the gate must have
                // recorded exactly one entry under key 2.
                ClientHarness.Tap(dungeon.IntoButton);
                client.Until(() => dungeon.DungeonCountText.text == "2/3", "one entry counted");
                Assert.Equal(1, gate.BossCopyEntries[2]);

                // Switching to the second dungeon type is awaited through its VIP level text, and
                // only after that is the error log checked.
                ClientHarness.Tap(dungeon.DungeonTypeItems[1].myBtn);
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
                // The window is asserted right after the click with no wait, so it must open on
                // the click itself; the text that follows is awaited.
                Assert.True(war.Visible);
                client.UntilShown("虚位以待");
                // The rules view hides the join button, and going back must restore it and hide
                // the first siege-time label again; both are checked without waiting.
                ClientHarness.Tap(war.RuleBtn);
                client.UntilShown("攻城时间:");
                Assert.False(war.JoinBtn.Visible);
                ClientHarness.Tap(war.RetBtn);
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
                // Five activity buttons are expected, and the default selection shows a daily time
                // text with its countdown active.
                Assert.Equal(5, daily.activtiyButtonItems.Count);
                Assert.Equal("每日", daily.ActivityTime.text);
                Assert.True(daily.CountDown.gameObject.activeSelf);

                // The fourth button shows a weekly schedule whose hours sit inside a color tag, so
                // the assertion compares the raw rich text.
                ClientHarness.Tap(daily.activtiyButtonItems[3].myButton);
                Assert.Equal("每周6,7 <color=#09e127>19:00-19:30</color>", daily.ActivityTime.text);
                // The first button is selected again before entering, and the gate must then list
                // 1 among the entered activities.
                ClientHarness.Tap(daily.activtiyButtonItems[0].myButton);
                ClientHarness.Tap(daily.InToBtn);
                client.Until(() => gate.ActivitiesEntered.Contains(1), "entering the open activity");
                Assert.False(Host.Errors.Exists(e => e.ToString().Contains("Activit")), string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void PlayersInTheGameSeeEachOtherAndAFriendRequestIsAcceptedListedAndRemoved()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // The other player is created before this client enters, so it is already present
                // when the map loads; the two waits check visibility in both directions.
                OtherPlayer other = new OtherPlayer(client, "路人");
                client.EnterGame("好友");
                client.Until(() => GameScene.Game.MapControl.Objects.Exists(o => o.Name == "路人"), "the other player on the map");
                client.Until(() => other.Received("player 好友"), "the newcomer on the other player's map");
                // Tapping the name label selects that player, and the expanded player box offers
                // the add-friend button, whose request must reach the other player.
                ClientHarness.Tap(GameScene.Game.MapControl.Objects.Find(o => o.Name == "路人").NameLabel);
                ClientHarness.Tap(GameScene.Game.PlayerBox.ExpandButton);
                ClientHarness.Tap(GameScene.Game.PlayerBox.AddFriendsButton);
                client.Until(() => other.Received("friend request 好友"), "the request at the other player");

                // The other player then sends its own request, which the client shows as an icon
                // in the bullion box; accepting its row in the applications tab makes the two
                // friends.
                other.Send(new Library.Network.ClientPackets.AddFriends { Name = "好友" });
                client.Until(() => GameScene.Game.BullionBox.ApplyFriedsImg.Visible, "the friend request icon");
                ClientHarness.Tap(GameScene.Game.BullionBox.ApplyFriedsImg);
                FriendsDialog friends = GameScene.Game.FriendsBox;
                ClientHarness.Tap(friends.ApplyFriendsTab.TabButton);
                // The row lookups leave out disposed rows and rows with no Rank.
                client.Until(() => friends.ApplyFriendsRows.Exists(r => !r.IsDisposed && r.Rank?.FriendName == "路人"), "the request's row");
                ClientHarness.Tap(friends.ApplyFriendsRows.Find(r => !r.IsDisposed && r.Rank?.FriendName == "路人").ConfrimButton);
                ClientHarness.Tap(friends.FriendsTab.TabButton);
                client.Until(() => friends.FriendsRows.Exists(r => !r.IsDisposed && r.Rank?.FriendName == "路人"), "the friend's row");
                client.UntilShown("在线");
                // A second list replaces the rows: no disposed rows or extra headers are left behind.
                FriendsDialog.FriendsRow shown = friends.FriendsRows.Find(r => !r.IsDisposed);
                ClientHarness.Tap(friends.FriendsTab.TabButton);
                // Waiting for the row captured before the second tap to be disposed shows when the
                // rebuild has happened, so the two Single checks only count rows after it.
                client.Until(() => shown.IsDisposed, "the refreshed friend list");
                Assert.Single(friends.FriendsRows);
                Assert.Single(friends.FriendsTab.GetComponentsInChildren<FriendsDialog.FriendsRow>(), r => r.Header);

                // Deleting needs the selected row and the Yes of the confirmation box; the
                // server's friend list for the other player must then be empty as well, so the
                // removal is checked on both sides.
                ClientHarness.Tap(friends.FriendsRows.Find(r => !r.IsDisposed && r.Rank?.FriendName == "路人"));
                ClientHarness.Tap(friends.DeleteFriendButton);
                client.Click("DXMessageBox/YesButton");
                client.Until(() => !friends.FriendsRows.Exists(r => !r.IsDisposed && r.Rank?.FriendName == "路人"), "the friend removed");
                Assert.Empty(client.Server.Gate.FriendsOf["路人"]);

                // The other player's logout must remove it from this client's map objects.
                other.Send(new Library.Network.ClientPackets.Logout());
                client.Until(() => !GameScene.Game.MapControl.Objects.Exists(o => o.Name == "路人"), "the player who left gone from the map");
            }
        }

        [Fact]
        public void APlayerSearchFindsTheCharacterAndGivingWithNoFlowersIsRefused()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("寻人");
                OpenFlowers(client);
                FlowerList flowers = GameScene.Game.UIFlowerListBox.FlowerList;
                ClientHarness.Tap(flowers.FlowerGiftListButton);
                ClientHarness.Tap(flowers.FlowerGiftList.SearchforPlayers);
                SearchforPlayersView search = flowers.FlowerGiftList.SearchforPlayersView;
                // The search view must be shown inside the gift list, and a search for a known
                // name fills both the character text and the give button's label.
                Assert.True(search.gameObject.activeInHierarchy);
                Host.Type(search.NameInput.gameObject, "剑圣");
                ClientHarness.Tap(search.SearchButton);
                client.Until(() => search.Character.text == "剑圣", "the character found");
                Assert.Equal("赠送玫瑰花", search.Give.text);

                // Giving while holding no flowers is answered with a message, which has to be
                // closed before the next search.
                ClientHarness.Tap(search.GiveButton);
                client.UntilShown("您没有赠送物品，请去商城购买");
                client.CloseMessage();
                // An unknown name must clear the character text to an empty string rather than
                // keep the last result.
                Host.Type(search.NameInput.gameObject, "无此人");
                ClientHarness.Tap(search.SearchButton);
                client.Until(() => search.Character.text == "", "no character for an unknown name");
            }
        }

        [Fact]
        public void TheFlowerChartRanksWhoReceivedMostAndAnEmptyPlaceCannotBeGivenTo()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("赏花");
                OpenFlowers(client);
                FlowList chart = GameScene.Game.UIFlowerListBox.FlowerList.FlowList;
                // The chart title is awaited as the sign that the ranking data arrived; this
                // character's own received count starts at zero, and the first two rows hold the
                // two ranked characters in order.
                client.Until(() => chart.Title.text == "鲜花榜", "the flower chart");
                Assert.Equal("我收到的玫瑰花：0", chart.NumText.text);
                Assert.Equal(new[] { "名称：月影", "名称：剑圣" }, chart.FlowerListRankingDatas.GetRange(0, 2).ConvertAll(r => r.Name.text));
                Assert.Equal("收到玫瑰花:52", chart.FlowerListRankingDatas[1].ReceivedQuantity.text);
                // The third row holds no one, so it shows the entry condition in place of a name.
                Assert.Equal("收到玫瑰花达20以上可上榜", chart.FlowerListRankingDatas[2].Condition.text);
                Assert.Equal(2, chart.FlowerListRewardDatas[0].FlowerListRewardPrizes.Count);

                // Giving to that empty place must show a message instead of an amount window.
                ClientHarness.Tap(chart.FlowerListRankingDatas[2].GiveButton);
                client.UntilShown("暂无人上榜");
                Assert.False(Host.Errors.Exists(e => e.ToString().Contains("Flower")), string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void ATitleEarnedInPlayIsWornFromItsMessageAndOneNotOwnedCannotBe()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("称号");
                // Talking to the guild manager (the tracker's talk row) earns a title.
                client.Click("TaskNode6/Button");
                // Both the congratulation and the title's name must appear before OK is clicked;
                // confirming wears title 4, which is seen both in the client's title manager
                // singleton and in the gate.
                client.UntilShown("恭喜您获得一个新称号");
                client.UntilShown("行会新秀");
                client.Click("DXMessageBox/OKButton");
                client.Until(() => SingleInstance.SingleInstance<TitleDataManager>.instance.wearTitle?.ID == 4, "the title worn");
                Assert.Equal(4, gate.WornTitle);

                // The title window is reached through the character window, and its first lines
                // describe the current title's gain condition and its first attribute.
                client.Click("MenuBar/CharacterButton");
                ClientHarness.Tap(GameScene.Game.CharacterBox.TitleButton);
                Assert.True(GameScene.Game.UITitleBox.Visible);
                UITitle titles = GameScene.Game.UITitleBox.uITitle;
                Assert.Equal("拜见行会管理员", titles.currentGainCondition.text);
                Assert.Equal("生命+50", titles.currentAttribute[0].text);
                // The first choice of the first type is a title this character does not own, so
                // the window marks it as missing and hides the wear button.
                ClientHarness.Tap(titles.titleTypeItems[0].myBtn);
                ClientHarness.Tap(titles.titleContents[0].titleChoiseItems[0].myBtn);
                Assert.True(titles.NoHave.gameObject.activeSelf);
                Assert.False(titles.UpBtn.gameObject.activeSelf);
                // Taking the title off is still possible; it clears the worn title in the client
                // and sets the gate's value to 0.
                ClientHarness.Tap(titles.DownBtn);
                client.Until(() => SingleInstance.SingleInstance<TitleDataManager>.instance.wearTitle == null, "the title taken off");
                Assert.Equal(0, gate.WornTitle);
                Assert.False(Host.Errors.Exists(e => e.ToString().Contains("Title")), string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void FlowersBoughtWithGoldBarsAreGivenAndChartedAndZeroIsNotSent()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("买花");
                // Gold bars are set on the gate before the flower window opens, so the florist
                // shows 25 once it has loaded.
                gate.GoldBars = 25;
                OpenFlowers(client);
                FlowerList flowers = GameScene.Game.UIFlowerListBox.FlowerList;
                client.Until(() => flowers.FlowList.Title.text == "鲜花榜", "the flower chart");
                // Giving from the top chart row while holding no flowers and confirming the amount
                // window must send nothing, which the empty FlowerGifts check below confirms.
                ClientHarness.Tap(flowers.FlowList.FlowerListRankingDatas[0].GiveButton);
                client.Click("DXItemAmountWindow/ConfirmButton");

                ClientHarness.Tap(flowers.FloristButton);
                FloristList florist = flowers.FloristList;
                client.Until(() => florist.PriceNum.text == "金条数量：25", "the gold bars");
                // Buying the second offer takes the gold bars from 25 to 15, a price of 10, and
                // leaves 10 flowers held.
                ClientHarness.Tap(florist.floristListRewards[1].Buy);
                client.Until(() => florist.PriceNum.text == "金条数量：15", "the gold bars paid");
                Assert.Equal(10, gate.FlowersHeld());
                Assert.Empty(client.Server.Gate.FlowerGifts);

                ClientHarness.Tap(flowers.FlowerGiftListButton);
                FlowerGiftList gifts = flowers.FlowerGiftList;
                client.Until(() => gifts.NumText.text.StartsWith("已拥有的玫瑰花：10个"), "the flowers held");
                // Giving 3 to the second listed character turns 10 held into 7 held and 3 given,
                // shown in one text joined by four tabs.
                ClientHarness.Tap(gifts.flowerGiftListCharacters[1].GiveButton);
                client.Type("DXItemAmountWindow/AmountBox/ValueTextBox", "3");
                client.Click("DXItemAmountWindow/ConfirmButton");
                client.Until(() => gifts.NumText.text == "已拥有的玫瑰花：7个\t\t\t\t已赠送：3个", "the flowers given");
                // The server's received count and the chart's top row must both read 102 once the
                // chart is reopened through the flower button.
                Assert.Equal(102, client.Server.Gate.FlowersReceived["月影"]);
                ClientHarness.Tap(flowers.FlowerButton);
                client.Until(() => flowers.FlowList.FlowerListRankingDatas[0].ReceivedQuantity.text == "收到玫瑰花:102", "the chart counting them");
                Assert.False(Host.Errors.Exists(e => e.ToString().Contains("Flower")), string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void TheHonourChartRanksCharactersByLevelAndCloses()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("荣誉");
                client.Until(() => GameScene.Game.TopButtonArrayBox.DailyRankingImage.gameObject.activeInHierarchy, "the ranking icon");
                client.Click("DailyRankingImage");
                UIHonourListDialog box = GameScene.Game.honourListDialog;
                HonourList chart = box.honourList;
                // The chart is awaited until the window is visible and the first place is filled;
                // the first place's number and the other two names are then read in one assertion.
                client.Until(() => box.Visible && chart.FirstName.text == "剑圣", "the honour chart");
                Assert.Equal(new[] { "50", "月影", "荣誉" }, new[] { chart.FirstNum.text, chart.SecondName.text, chart.ThridName.text });
                Assert.Equal("等级争夺", chart.CurrentCompetition.text);
                // Two prize nodes are expected, and the second covers places 2 to 3.
                Assert.Equal(2, chart.prizeNodes.Count);
                Assert.Equal("第2-3名", chart.prizeNodes[1].rewaed.text);
                // The countdown is awaited on its own and compared by prefix only, since the
                // remaining time changes.
                client.Until(() => chart.Countdown.text.StartsWith("剩余时间:"), "the countdown");

                // Closing must hide the window at once, without a wait.
                ClientHarness.Tap(chart.CloseButton);
                Assert.False(box.Visible);
                Assert.False(Host.Errors.Exists(e => e.ToString().Contains("Honour")), string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void TheFloristListsItsOffersAndRefusesWithoutGoldBars()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("花店");
                OpenFlowers(client);
                FlowerList flowers = GameScene.Game.UIFlowerListBox.FlowerList;
                ClientHarness.Tap(flowers.FloristButton);
                FloristList florist = flowers.FloristList;
                client.Until(() => florist.Title.text == "花店", "the florist");
                // The character holds no gold bars; the three offers list their prices in order,
                // with the first showing an original price and the third a purchase limit.
                Assert.Equal("金条数量：0", florist.PriceNum.text);
                Assert.Equal(new[] { "8金条", "10金条", "5000金币" }, florist.floristListRewards.ConvertAll(r => r.Price.text));
                Assert.Equal("原价:10金条", florist.floristListRewards[0].OldPrice.text);
                Assert.Equal("仅限购买:1次", florist.floristListRewards[2].Count.text);

                // Buying the 10-bar offer with 0 gold bars must show the shortage message.
                ClientHarness.Tap(florist.floristListRewards[1].Buy);
                client.UntilShown("金条不足！");
                Assert.False(Host.Errors.Exists(e => e.ToString().Contains("Florist")), string.Join("\n", Host.Errors));
            }
        }
    }
}
