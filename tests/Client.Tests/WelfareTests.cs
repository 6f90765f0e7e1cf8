using System.Linq;
using System.Reflection;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class WelfareTests
    {
        // Enters the game with a new character, as CharacterTests does, and opens a window from its icon in the activity panel.
        private static Server.GateConnection EnterGame(ClientHarness client, string name, string icon, System.Func<bool> shown = null)
        {
            client.EnterGame(name);
            // The welfare icons are in the activity panel.
            if (icon == null) return client.Server.Gate.Player(name);
            client.Until(() => GameScene.Game.TopButtonArrayBox.ActicityImage.gameObject.activeInHierarchy, "the activity icon");
            client.Click("ActicityImage");
            client.Until(() => client.Find(icon) != null && client.Find(icon).activeInHierarchy, "the " + icon + " icon");
            client.Click(icon);
            client.Until(shown ?? (() => GameScene.Game.OnlineRewardsBox.Visible), "the window of " + icon);
            return client.Server.Gate.Player(name);
        }

        // Other areas' windows may still fail; none of the welfare ones (nor the top bar that counts their time) may.
        private static void NoWelfareErrors()
        {
            string[] ours = { "TopButtonArrayDialog", "Welfare", "OnlineRewards", "ExchangeCode", "DailyAttendance", "RechargeRanking", "PrizeNode", "RankNode" };
            Assert.Empty(Host.Errors.Where(e => ours.Any(o => e.ToString().Contains(o))));
        }

        private static void Press(ClientHarness client, Component button)
        {
            Host.Click(button.gameObject);
            Host.Frame();
        }

        [Fact]
        public void AnOnlineRewardIsReceivedWhenDueAndNotBefore()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = EnterGame(client, "在线", "OnlineRewardsImage");
                WelfareActivities welfare = GameScene.Game.OnlineRewardsBox.WelfareActivities;
                Assert.Equal("在线奖励", GameScene.Game.OnlineRewardsBox.TitleLabel.Text);
                Press(client, welfare.OnlineButton);
                OnlineRewards rewards = GameScene.Game.OnlineRewardsBox.OnlineRewards;
                client.Until(() => rewards.onlinenodes.Count == 3 && rewards.onlinenodes[0].status == 2, "the online rewards");
                Assert.Equal("在线\n5分钟", rewards.onlinenodes[1].OnlineTimeText.text);

                Press(client, rewards.onlinenodes[1].ReceiveBtn);
                Press(client, rewards.onlinenodes[0].ReceiveBtn);
                client.Until(() => rewards.onlinenodes[0].OnlineTimeEndText.text == "已领取", "the reward received");
                Assert.Equal(1000, gate.Gold);
                Assert.Equal(1000, GameScene.Game.User.Gold);
                Assert.Equal(0, rewards.onlinenodes[1].status);
                NoWelfareErrors();
            }
        }

        [Fact]
        public void ARedeemCodeGivesItsRewardOnce()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = EnterGame(client, "兑换", "WelfareImage");
                WelfareActivities welfare = GameScene.Game.OnlineRewardsBox.WelfareActivities;
                Press(client, welfare.RewardExchangeBtn);
                Assert.Equal("奖励兑换", GameScene.Game.OnlineRewardsBox.TitleLabel.Text);
                Press(client, welfare.ExchangeCode.ExcahngeBtn);
                client.Type("WXExchangeInput", "nocode");
                Press(client, welfare.ExchangeCode.ExcahngeBtn);
                client.UntilShown("兑换码无效.");
                client.CloseMessage();
                client.Type("WXExchangeInput", "XINSHOU666");
                Press(client, welfare.ExchangeCode.ExcahngeBtn);
                client.UntilShown("兑换成功，获得金币2000.");
                client.CloseMessage();
                Assert.Equal(2000, gate.Gold);
                client.Type("WXExchangeInput", "XINSHOU666");
                Press(client, welfare.ExchangeCode.ExcahngeBtn);
                client.UntilShown("兑换码已使用.");
                Assert.Equal(2000, gate.Gold);
                NoWelfareErrors();
            }
        }

        [Fact]
        public void SigningInGivesTheDaysRewardOncePerDay()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = EnterGame(client, "签到", "DailyAttendance", () => GameScene.Game.DailyAttendanceBox.Visible);
                DailyAttendance attendance = GameScene.Game.DailyAttendanceBox.DailyAttendance;
                client.Until(() => attendance.DailyAttendanceData.Count == 7 && attendance.DailyAttendanceList.Count == 2, "the sign-in rewards");
                Assert.Equal("签到", attendance.SingIn.GetComponentInChildren<UnityEngine.UI.Text>().text);
                Assert.StartsWith("本月签到 <color=green>0/", attendance.DailyDay.text);

                Press(client, attendance.SingIn);
                client.Until(() => attendance.SingIn.GetComponentInChildren<UnityEngine.UI.Text>().text == "已签到", "the day signed");
                Assert.StartsWith("本月签到 <color=green>1/", attendance.DailyDay.text);
                Assert.True(attendance.DailyAttendanceData[0].SignEd.gameObject.activeSelf);
                Assert.Equal(100, gate.Gold);
                Assert.Equal(100, GameScene.Game.User.Gold);

                Press(client, attendance.SingIn);
                Host.Frame();
                Assert.Equal(100, gate.Gold);
                NoWelfareErrors();
            }
        }

        [Fact]
        public void TheRechargeRankingGivesEachRankItsPrizeOnce()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // The billing stand-in pays no order, so this week's recharges are set here.
                client.Server.Gate.Recharged["大户"] = 800;
                client.Server.Gate.Recharged["排名"] = 300;
                client.Server.Gate.Recharged["小户"] = 50;
                Server.GateConnection gate = EnterGame(client, "排名", null, () => true);
                client.Until(() => GameScene.Game.TopButtonArrayBox.RechargeRankingImage.gameObject.activeInHierarchy, "the ranking icon");
                client.Click("RechargeRankingImage");
                RechargeRanking ranking = GameScene.Game.RechargeRankingBox.rechargeRanking;
                client.Until(() => GameScene.Game.RechargeRankingBox.Visible && ranking.rankNodes.Count == 2 && ranking.rankNodes[1].Name.text == "排名", "the ranking");
                Assert.Equal("当前充值：<color=#09e127>300</color>元", ranking.CurRecharge.text);
                Assert.Equal("可领取", ranking.prizeNodes[1].CompleteText.text);
                Assert.Equal("未达成", ranking.prizeNodes[0].CompleteText.text);

                Press(client, ranking.prizeNodes[0].CompleteBtn);
                Press(client, ranking.prizeNodes[1].CompleteBtn);
                client.Until(() => ranking.prizeNodes[1].CompleteText.text == "已达成", "the prize received");
                Assert.Equal(30000, gate.Gold);
                Press(client, ranking.prizeNodes[1].CompleteBtn);
                Host.Frame();
                Assert.Equal(30000, gate.Gold);
                NoWelfareErrors();
            }
        }
    }
}
