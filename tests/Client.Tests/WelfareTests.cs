/*
 * Drives the client through a harness and checks each welfare window against the gate's records:
 * online rewards, redeem codes, sign-in, recharge ranking, daily recharge, bought packs, the week
 * card, level investment and red envelopes. Each test builds its own ClientHarness, enters with
 * its own character name, opens a window from an icon or an NPC, taps controls and waits with
 * Until for the window to show the gate's reply. Balances are then asserted on the gate and, in
 * most tests, on GameScene.Game.User too. A refused tap shows nothing to wait for, so one or more
 * Host.Frame() calls run before checking that nothing changed. Most tests end by asserting that no
 * host error names a welfare window.
 */
using System.Linq;
using System.Reflection;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The character name is also the key the gate uses to look up its player, so each test uses a
    /// name no other test uses.
    /// </summary>
    public class WelfareTests
    {
        // Enters the game with a new character, as CharacterTests does, and opens a window from its icon in the activity panel.
        private static Server.GateConnection EnterGame(ClientHarness client, string name, string icon, System.Func<bool> shown = null)
        {
            // The gate connection that client.EnterGame returns is not kept here; the player is
            // fetched by name at the end instead.
            client.EnterGame(name);
            // The welfare icons are in the activity panel.
            if (icon == null) return client.Server.Gate.Player(name);
            // The activity icon must be active before it is clicked, so the helper waits for it
            // first.
            client.Until(() => GameScene.Game.TopButtonArrayBox.ActicityImage.gameObject.activeInHierarchy, "the activity icon");
            client.Click("ActicityImage");
            // The welfare icons only exist and become active once the activity panel is open, so
            // both Find checks are needed before the click.
            client.Until(() => client.Find(icon) != null && client.Find(icon).activeInHierarchy, "the " + icon + " icon");
            client.Click(icon);
            // By default the helper waits for OnlineRewardsBox, which holds the online and welfare
            // tabs; the sign-in test passes its own DailyAttendanceBox check.
            client.Until(shown ?? (() => GameScene.Game.OnlineRewardsBox.Visible), "the window of " + icon);
            // The returned player is what the tests read Gold, Bullion and GoldBars from and set
            // Bullion on.
            return client.Server.Gate.Player(name);
        }

        // Other areas' windows may still fail; none of the welfare ones (nor the top bar that counts their time) may.
        private static void NoWelfareErrors()
        {
            // An error counts when its ToString contains any of these names, so a new welfare
            // window must add its name here to be covered.
            string[] ours = { "TopButtonArrayDialog", "Welfare", "OnlineRewards", "ExchangeCode", "DailyAttendance", "RechargeRanking", "PrizeNode", "RankNode", "DailyRecharge", "DailyPicks", "MonthlyCard", "GemSpecial", "LevelInvestment" };
            // Errors from other areas are still allowed; only those naming a welfare window fail
            // the test.
            Assert.Empty(Host.Errors.Where(e => ours.Any(o => e.ToString().Contains(o))));
        }

        [Fact]
        public void AnOnlineRewardIsReceivedWhenDueAndNotBefore()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // The online icon opens OnlineRewardsBox on the online tab, whose title is
                // asserted next.
                Server.GateConnection gate = EnterGame(client, "在线", "OnlineRewardsImage");
                WelfareActivities welfare = GameScene.Game.OnlineRewardsBox.WelfareActivities;
                Assert.Equal("在线奖励", GameScene.Game.OnlineRewardsBox.TitleLabel.Text);
                // The time online comes on entry: before the online tab is tapped, a reward not yet due counts down.
                OnlineRewards rewards = GameScene.Game.OnlineRewardsBox.OnlineRewards;
                // Three nodes must be built and the first must be in status 2 before any text is
                // read; the second node's status is later expected to stay 0.
                client.Until(() => rewards.onlinenodes.Count == 3 && rewards.onlinenodes[0].status == 2, "the online rewards");
                // The second reward is set at five minutes online, so right after entry its
                // countdown reads under five minutes and starts with 0:4:, with no padding of the
                // hour or minute.
                client.Until(() => rewards.onlinenodes[1].OnlineTimeEndText.text.StartsWith("0:4:"), "the countdown");
                Assert.Equal("在线\n5分钟", rewards.onlinenodes[1].OnlineTimeText.text);
                ClientHarness.Tap(welfare.OnlineButton);

                // The reward that is not yet due is tapped first: the gold then equals exactly the
                // first reward's 1000, and its status stays 0.
                ClientHarness.Tap(rewards.onlinenodes[1].ReceiveBtn);
                ClientHarness.Tap(rewards.onlinenodes[0].ReceiveBtn);
                client.Until(() => rewards.onlinenodes[0].OnlineTimeEndText.text == "已领取", "the reward received");
                // Gold is checked on the gate and on the client user, so the update must reach
                // both sides.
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
                // The redeem tab shares OnlineRewardsBox with the others; its title changes to the
                // exchange title.
                ClientHarness.Tap(welfare.RewardExchangeBtn);
                Assert.Equal("奖励兑换", GameScene.Game.OnlineRewardsBox.TitleLabel.Text);
                // Tapping with an empty input waits for no message; it is only checked by the
                // final error assertion.
                ClientHarness.Tap(welfare.ExchangeCode.ExcahngeBtn);
                client.Type("WXExchangeInput", "nocode");
                ClientHarness.Tap(welfare.ExchangeCode.ExcahngeBtn);
                // An unknown code is refused with a message, which is closed so the next awaited
                // message is a new one.
                client.UntilShown("兑换码无效.");
                client.CloseMessage();
                client.Type("WXExchangeInput", "XINSHOU666");
                ClientHarness.Tap(welfare.ExchangeCode.ExcahngeBtn);
                // The valid code gives 2000 gold once; the same code typed again is refused and
                // the gold stays 2000.
                client.UntilShown("兑换成功，获得金币2000.");
                client.CloseMessage();
                Assert.Equal(2000, gate.Gold);
                client.Type("WXExchangeInput", "XINSHOU666");
                ClientHarness.Tap(welfare.ExchangeCode.ExcahngeBtn);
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
                // The window is ready once its 7 data entries and 2 list entries are built.
                client.Until(() => attendance.DailyAttendanceData.Count == 7 && attendance.DailyAttendanceList.Count == 2, "the sign-in rewards");
                Assert.Equal("签到", attendance.SingIn.GetComponentInChildren<UnityEngine.UI.Text>().text);
                // The count before the slash is this month's signed days, starting at 0 for a new
                // character.
                Assert.StartsWith("本月签到 <color=green>0/", attendance.DailyDay.text);

                // One tap changes the button text, raises the month count to 1, marks the first
                // day and gives 100 gold on both sides.
                ClientHarness.Tap(attendance.SingIn);
                client.Until(() => attendance.SingIn.GetComponentInChildren<UnityEngine.UI.Text>().text == "已签到", "the day signed");
                Assert.StartsWith("本月签到 <color=green>1/", attendance.DailyDay.text);
                Assert.True(attendance.DailyAttendanceData[0].SignEd.gameObject.activeSelf);
                Assert.Equal(100, gate.Gold);
                Assert.Equal(100, GameScene.Game.User.Gold);

                // A second tap the same day must give nothing; one frame is run before checking
                // that the gold is still 100.
                ClientHarness.Tap(attendance.SingIn);
                Host.Frame();
                Assert.Equal(100, gate.Gold);
                NoWelfareErrors();
            }
        }

        // G2/G4/G13: the gate keeps the character's sign-in and gold (as it keeps its claims and red envelopes) between entries.
        [Fact]
        public void TheDaySignedAndTheGoldAreKeptWhenTheCharacterEntersAgain()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // The gold is read through the client user here, so the connection returned by
                // EnterGame is not needed.
                EnterGame(client, "回访", "DailyAttendance", () => GameScene.Game.DailyAttendanceBox.Visible);
                ClientHarness.Tap(GameScene.Game.DailyAttendanceBox.DailyAttendance.SingIn);
                client.Until(() => GameScene.Game.User.Gold == 100, "the day signed");

                // Leaving (as the channel SDK's logout does) and entering again once the select server's delay is out.
                CEnvir.Enqueue(new Library.Network.ClientPackets.Logout());
                // Re-entry only starts from the login scene, reached after the logout packet is
                // handled.
                client.Until(() => DXControl.ActiveScene is LoginScene, "the login scene");
                client.SignInToSelect();
                // The same name is used again, so the gate finds the same record with its sign-in
                // and 100 gold.
                client.StartGame("回访");
                client.Until(() => GameScene.Game.User.Gold == 100, "the gold kept");
                client.Until(() => GameScene.Game.TopButtonArrayBox.ActicityImage.gameObject.activeInHierarchy, "the activity icon");
                client.Click("ActicityImage");
                // The sign-in icon is clicked as soon as the panel is open, without waiting for it
                // the way EnterGame does.
                client.Click("DailyAttendance");
                DailyAttendance attendance = GameScene.Game.DailyAttendanceBox.DailyAttendance;
                client.Until(() => attendance.SingIn.GetComponentInChildren<UnityEngine.UI.Text>().text == "已签到", "the day still signed");
                // Tapping again after re-entry must still be refused, and the gate's record is
                // fetched again by name to check the gold.
                ClientHarness.Tap(attendance.SingIn);
                Host.Frame();
                Assert.Equal(100, client.Server.Gate.Player("回访").Gold);
            }
        }

        [Fact]
        public void TheRechargeRankingGivesEachRankItsPrizeOnce()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // The billing stand-in pays no order, so this week's recharges are set here.
                client.Server.Gate.Recharged["大户"] = 800;
                // With 800, 300 and 50, this character ranks second; the ranking is expected to
                // list two rows, the second showing this character, and the 50 entry is not among
                // them.
                client.Server.Gate.Recharged["排名"] = 300;
                client.Server.Gate.Recharged["小户"] = 50;
                // The null icon makes EnterGame only enter, and the shown predicate is then
                // unused.
                Server.GateConnection gate = EnterGame(client, "排名", null, () => true);
                client.Until(() => GameScene.Game.TopButtonArrayBox.RechargeRankingImage.gameObject.activeInHierarchy, "the ranking icon");
                client.Click("RechargeRankingImage");
                RechargeRanking ranking = GameScene.Game.RechargeRankingBox.rechargeRanking;
                client.Until(() => GameScene.Game.RechargeRankingBox.Visible && ranking.rankNodes.Count == 2 && ranking.rankNodes[1].Name.text == "排名", "the ranking");
                // The current recharge is this character's own 300.
                Assert.Equal("当前充值：<color=#09e127>300</color>元", ranking.CurRecharge.text);
                // Only the second rank's prize can be claimed; the first rank's prize is not
                // reached.
                Assert.Equal("可领取", ranking.prizeNodes[1].CompleteText.text);
                Assert.Equal("未达成", ranking.prizeNodes[0].CompleteText.text);

                // The unreached prize is tapped first, so the 30000 gold afterwards comes only
                // from the second prize; a repeated claim leaves it at 30000.
                ClientHarness.Tap(ranking.prizeNodes[0].CompleteBtn);
                ClientHarness.Tap(ranking.prizeNodes[1].CompleteBtn);
                client.Until(() => ranking.prizeNodes[1].CompleteText.text == "已达成", "the prize received");
                Assert.Equal(30000, gate.Gold);
                ClientHarness.Tap(ranking.prizeNodes[1].CompleteBtn);
                Host.Frame();
                Assert.Equal(30000, gate.Gold);
                NoWelfareErrors();
            }
        }

        [Fact]
        public void TheDailyRechargeGiftsAreClaimedOnceAndOnlyWhenRecharged()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = EnterGame(client, "日充", "WelfareImage");
                WelfareActivities welfare = GameScene.Game.OnlineRewardsBox.WelfareActivities;
                // The gold item's image is read before the tiers are built, so the check below
                // shows that building them leaves the shared item unchanged.
                int goldImage = Library.Globals.GetItemInfo(1).Image;
                ClientHarness.Tap(welfare.DailyRechargeBtn);
                Assert.Equal("每日充值", GameScene.Game.OnlineRewardsBox.TitleLabel.Text);
                System.Collections.Generic.List<DailyRechargeNode> nodes = welfare.DailyRecharge.dailyRechargenodes;
                // The window is ready once three tiers exist and the third has its data.
                client.Until(() => nodes.Count == 3 && nodes[2].DailyRechargeData != null, "the daily recharge tiers");
                Assert.Equal("免费礼包", nodes[0].TotalAmount.text);
                Assert.Equal("领取", nodes[0].ReceiveStatus.text);
                Assert.Equal("今日累充6元", nodes[1].TotalAmount.text);
                // Nothing was recharged today, so the whole 6 of the 6-yuan tier is still to go
                // and it cannot be claimed.
                Assert.Equal("再充值<color=red>6</color>元可领取", nodes[1].RemainingAmount.text);
                Assert.Equal("不可领取", nodes[1].ReceiveStatus.text);
                // The tiers' gold icon is their own: the shared gold item keeps its image for the bag and the other windows.
                Assert.Equal(goldImage, Library.Globals.GetItemInfo(1).Image);

                // Nothing was recharged today (the billing stand-in pays no order): the 6-yuan tier gives nothing.
                ClientHarness.Tap(nodes[1].ReceiveBtn);
                // The free gift gives 500 gold; since the 6-yuan tier was tapped first, 500 also
                // shows that tier gave nothing.
                ClientHarness.Tap(nodes[0].ReceiveBtn);
                client.Until(() => nodes[0].ReceiveStatus.text == "已领取", "the free gift claimed");
                Assert.Equal(500, gate.Gold);
                Assert.Equal(500, GameScene.Game.User.Gold);
                // A second claim of the free gift is refused, and the 6-yuan tier stays
                // unclaimable.
                ClientHarness.Tap(nodes[0].ReceiveBtn);
                Host.Frame();
                Assert.Equal(500, gate.Gold);
                Assert.Equal("不可领取", nodes[1].ReceiveStatus.text);
                NoWelfareErrors();
            }
        }

        // Opens a pack tab and buys its first pack: first without bullion (nothing is given), then with it, then over the limit.
        private static void BuyFirstPack(ClientHarness client, string name, System.Func<WelfareActivities, UnityEngine.UI.Button> tab, string title,
            System.Func<WelfareActivities, System.Collections.Generic.List<(UnityEngine.UI.Text limit, UnityEngine.UI.Text price, UnityEngine.UI.Text btn, UnityEngine.UI.Button buy)>> nodes, string limitText)
        {
            Server.GateConnection gate = EnterGame(client, name, "WelfareImage");
            WelfareActivities welfare = GameScene.Game.OnlineRewardsBox.WelfareActivities;
            ClientHarness.Tap(tab(welfare));
            Assert.Equal(title, GameScene.Game.OnlineRewardsBox.TitleLabel.Text);
            // The window is ready once two packs exist and the second's button shows its buy text.
            client.Until(() => nodes(welfare).Count == 2 && nodes(welfare)[1].btn.text == "购买", "the packs");
            // The tuple names the text showing the limit, the price, the button text and the buy
            // button, so one helper drives both pack windows.
            var pack = nodes(welfare)[0];
            Assert.Equal(limitText + "0/1", pack.limit.text);
            // The expected price follows from the name: 6 for the daily pick and 20 otherwise, so
            // the helper fits only these two characters.
            Assert.Equal("现价：" + (name == "精选" ? 6 : 20), pack.price.text);

            // Without bullion the purchase gives nothing: gold stays 0 and the limit stays 0/1.
            ClientHarness.Tap(pack.buy);
            Host.Frame();
            Assert.Equal(0, gate.Gold);
            Assert.Equal(limitText + "0/1", pack.limit.text);

            // Bullion is set directly on the gate; 30 covers either price.
            gate.Bullion = 30;
            ClientHarness.Tap(pack.buy);
            client.Until(() => pack.btn.text == "已购买", "the pack bought");
            Assert.Equal(limitText + "1/1", pack.limit.text);
            // The pack's gold is not fixed here, only that it is above 0 and that the client shows
            // the same amount.
            long gold = gate.Gold;
            Assert.True(gold > 0);
            Assert.Equal(gold, GameScene.Game.User.Gold);
            // The third tap is over the limit of one and must change nothing.
            ClientHarness.Tap(pack.buy);
            Host.Frame();
            Assert.Equal(gold, gate.Gold);
            // Only one purchase is charged: 30 - 6 = 24 for the daily pick, 30 - 20 = 10 for the
            // gem pack.
            Assert.Equal(30 - (name == "精选" ? 6 : 20), gate.Bullion);
            NoWelfareErrors();
        }

        [Fact]
        public void ADailyGiftPackCostsBullionWithinItsDailyLimit()
        {
            // Maps each daily pick node to the tuple and passes the daily limit prefix.
            using (ClientHarness client = new ClientHarness())
                BuyFirstPack(client, "精选", w => w.DailyPicksBtn, "每日精选",
                    w => w.DailyPicks.DailyPicksNodes.Select(n => (n.LimitCount, n.Price, n.BtnText, n.BuyButton)).ToList(), "每日限购次数：");
        }

        [Fact]
        public void AGemPackCostsBullionWithinItsWeeklyLimit()
        {
            // The same helper with gem nodes and the weekly limit prefix.
            using (ClientHarness client = new ClientHarness())
                BuyFirstPack(client, "宝石", w => w.GemSpecialsBtn, "宝石特惠",
                    w => w.GemSpecial.GemSpecialNodes.Select(n => (n.LimitCount, n.Price, n.BtnText, n.BuyButton)).ToList(), "周限购次数：");
        }

        [Fact]
        public void AWeekCardIsBoughtWithBullionAndGivesGoldBarsOnceADay()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = EnterGame(client, "周卡", "WelfareImage");
                WelfareActivities welfare = GameScene.Game.OnlineRewardsBox.WelfareActivities;
                ClientHarness.Tap(welfare.MonthlyCardBtn);
                Assert.Equal("至尊卡", GameScene.Game.OnlineRewardsBox.TitleLabel.Text);
                MonthlyCard card = welfare.MonthlyCard;
                // The card's data has arrived once both prices show 68 and 198.
                client.Until(() => card.WeekPrice.text == "68" && card.MonthPrice.text == "198", "the card prices");
                Assert.Equal("每日可领取10金条", card.WeekRewards.text);
                // The total is the daily 10 gold bars over the card's 7 days: 10 × 7 = 70.
                Assert.Equal("共计可获得70金条", card.WeekCountRewards.text);
                Assert.Equal("回收经验加成5%", card.weekSupplementarylist[1].text);

                // No bullion: the card is not bought.
                ClientHarness.Tap(card.WeekBuyButton);
                Host.Frame();
                // A refused purchase leaves the price on the button and the renew control hidden.
                Assert.Equal("68", card.WeekPrice.text);
                Assert.False(card.WeekRenew.gameObject.activeSelf);

                gate.Bullion = 100;
                ClientHarness.Tap(card.WeekBuyButton);
                // The same button buys the card, then claims the day's gold bars, and its text
                // moves from the price through the claim text to the received text.
                client.Until(() => card.WeekPrice.text == "领取", "the card bought");
                Assert.Equal("有效期:7天", card.WeekDurationDays.text);
                Assert.True(card.WeekRenew.gameObject.activeSelf);
                // 100 bullion less the card's 68 leaves 32.
                Assert.Equal(32, gate.Bullion);
                ClientHarness.Tap(card.WeekBuyButton);
                client.Until(() => card.WeekPrice.text == "已领取", "the gold bars received");
                Assert.Equal(10, gate.GoldBars);
                // A second claim the same day leaves the gold bars at 10, and the month card stays
                // unbought at 198.
                ClientHarness.Tap(card.WeekBuyButton);
                Host.Frame();
                Assert.Equal(10, gate.GoldBars);
                Assert.Equal("198", card.MonthPrice.text);
                NoWelfareErrors();
            }
        }

        [Fact]
        public void ALevelInvestmentIsBoughtWithBullionAndPaysAtEachLevelReached()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = EnterGame(client, "投资", "WelfareImage");
                WelfareActivities welfare = GameScene.Game.OnlineRewardsBox.WelfareActivities;
                ClientHarness.Tap(welfare.LevelInvestmentBtn);
                Assert.Equal("等级投资", GameScene.Game.OnlineRewardsBox.TitleLabel.Text);
                LevelInvestment investment = welfare.LevelInvestment;
                System.Collections.Generic.List<LevelInvestmentNode> nodes = investment.LevelInvestmentNodes;
                // The window is ready once three levels exist and the third has its data.
                client.Until(() => nodes.Count == 3 && nodes[2].LevelInvestmentData != null, "the investment levels");
                // The investment costs 100 bullion, which the 150 set below covers, leaving 50.
                Assert.Equal("100", investment.BullionNum.text);
                Assert.Equal("等级达到10级", nodes[1].LevelCount.text);
                Assert.Equal("未开通", nodes[0].ReceiveStatus.text);

                // Not bought: neither buying without bullion nor claiming gives anything.
                ClientHarness.Tap(investment.BuyButton);
                ClientHarness.Tap(nodes[0].ReceiveBtn);
                Host.Frame();
                Assert.Equal(0, gate.Gold);
                Assert.Equal("未开通", nodes[0].ReceiveStatus.text);

                gate.Bullion = 150;
                ClientHarness.Tap(investment.BuyButton);
                // Once bought, the first level can be claimed and the buy button is hidden.
                client.Until(() => nodes[0].ReceiveStatus.text == "领取", "the investment bought");
                Assert.False(investment.BuyButton.gameObject.activeSelf);
                Assert.Equal(50, gate.Bullion);
                // The second level needs level 10, which the new character has not reached.
                Assert.Equal("不可领取", nodes[1].ReceiveStatus.text);
                // The unreachable level is tapped first, so the 5000 gold afterwards is only the
                // first level's pay.
                ClientHarness.Tap(nodes[1].ReceiveBtn);
                ClientHarness.Tap(nodes[0].ReceiveBtn);
                client.Until(() => nodes[0].ReceiveStatus.text == "已领取", "the first level paid");
                Assert.Equal(5000, gate.Gold);
                Assert.Equal(5000, GameScene.Game.User.Gold);
                NoWelfareErrors();
            }
        }

        // G13: the gate keeps the red envelopes and withdrawals. A due envelope is drawn; an empty Alipay form binds nothing;
        // withdrawing more than the balance is refused with the gate's reason, which the row itself shows.
        [Fact]
        public void ARedEnvelopeIsDrawnAndAWithdrawalAboveTheBalanceIsRefused()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // This window opens from an NPC's dialog, so the plain harness entry is used
                // instead of the icon helper.
                Server.GateConnection gate = client.EnterGame("红包");
                NpcTests.TalkTo(client, 1);
                client.UntilShown("欢迎光临杂货铺。");
                // The dialog option is clicked by its text once the greeting is shown.
                NpcTests.ClickText(client, "红包");
                client.Until(() => GameScene.Game.RedEnvelopesBox.Visible, "the red envelopes window");
                RedEnvelopeWithdrawal red = GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal;
                System.Collections.Generic.List<RedEnvelopeTargetItem> rows = red.RedEnvelopeTargetItems;
                client.Until(() => rows.Count == 3 && rows[0].statetext.text == "领取", "the red envelopes");
                // The three rows start as claimable, not done and share.
                Assert.Equal(new[] { "领取", "未完成", "分享" }, rows.Select(r => r.statetext.text));
                Assert.Equal("+2元\t  累计在线3天", rows[1].targettext.text);
                // The unfinished row is tapped first, so the 1 yuan balance can only come from the
                // first row.
                ClientHarness.Tap(rows[1].state);
                ClientHarness.Tap(rows[0].state);
                client.Until(() => red.Cumulative.text == "已累计：1元", "the envelope drawn");
                Assert.Equal("已领取", rows[0].statetext.text);
                Assert.Equal("奖池：9999", red.Amount.text);
                // The countdown text starts at 6 days.
                Assert.StartsWith("倒计时：<color=Lime>6</color>天", red.countdown.text);

                ClientHarness.Tap(red.Bind);
                Assert.True(red.BindAlipay.gameObject.activeInHierarchy);
                // Confirming the empty form must bind nothing; ten frames run before checking that
                // the gate holds no account.
                ClientHarness.Tap(red.BindAlipay.determine);
                for (int i = 0; i < 10; i++) Host.Frame();
                Assert.Null(gate.AlipayAccount);
                // The fields are found by their paths under BindAlipay.
                client.Type("BindAlipay/ID", "pay@example.com");
                client.Type("BindAlipay/Name", "张三");
                ClientHarness.Tap(red.BindAlipay.determine);
                client.UntilShown("已绑定支付宝账号：pay@example.com");
                client.CloseMessage();

                ClientHarness.Tap(red.WithdrawalBtn);
                Assert.True(red.Withdrawal.gameObject.activeInHierarchy);
                client.Until(() => red.withdrawalItems.Count == 3, "the sums to withdraw");
                // The second sum asks 5 yuan against a 1 yuan balance, so the gate refuses it;
                // that message box is closed with its No button.
                ClientHarness.Tap(red.withdrawalItems[1].btn);
                client.UntilShown("余额不足5元，无法提现.");
                client.Click("DXMessageBox/NoButton");
                // The first sum withdraws the whole 1 yuan, so the gate records one withdrawal of
                // 1 and the balance drops to 0.
                ClientHarness.Tap(red.withdrawalItems[0].btn);
                client.UntilShown("已申请提现1元.");
                client.CloseMessage();
                Assert.Equal("pay@example.com", gate.AlipayAccount);
                Assert.Equal(new[] { 1 }, gate.Withdrawals);
                client.Until(() => red.Cumulative.text == "已累计：0元", "the balance after the withdrawal");
                // This window has its own error filter instead of NoWelfareErrors, matching its
                // own controls and the client connection's welfare code.
                Assert.Empty(Host.Errors.Where(e => new[] { "RedEnvelope", "Withdrawal", "BindAlipay", "CConnection.Welfare" }.Any(o => e.ToString().Contains(o))));
            }
        }
    }
}
