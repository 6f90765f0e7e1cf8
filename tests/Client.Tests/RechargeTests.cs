/*
 * Checks the recharge, VIP-gift, daily-discount and gift-pack windows against the harness server.
 * Each test enters the game, opens a window from its top-bar icon and waits until the gate's data
 * is shown. Where a test buys something, it waits for the order to show up as the SDK's LastOrder
 * and then runs 30 frames for any reply. The tests then assert that gold, gold bars, VIP level and
 * pack states are unchanged and that the gate recorded no recharge or claim. Host.Errors is
 * filtered to the classes involved, so only their errors fail a test.
 */
using System.Linq;
using Client.Scenes;
using SingleInstance;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class RechargeTests
    {
        // G9/G11: the gate sends the VIP levels and the products on entry; the recharge window lists them. Buying goes
        // through the billing stand-in, which answers unpaid: no gold bars, no recharge, no VIP level.
        [Fact]
        public void ProductsAreListedAndAnUnpaidPurchaseGrantsNothing()
        {
            using (var client = new ClientHarness())
            {
                var player = client.EnterGame("Buyer");
                // The products and VIP levels arrive on entry: two products, and a cost of 10 for
                // the next VIP level.
                client.Until(() => SingleInstance<PrepaditDataManager>.instance.prepaditDatas.Count == 2, "the products");
                Assert.Equal(10, SingleInstance<VIPLevelManager>.instance.NextVipCost);
                OpenPrepaid(client);
                UIPrepaid prepaid = GameScene.Game.UIPrepaidBox.uIPrepaid;
                client.Until(() => prepaid.prepaidItems.Count(i => i.m_data != null) == 2, "the product rows");
                // The window shows the next VIP cost, 10, as its cost text.
                Assert.Equal("10", prepaid.cost.text);
                // Rows are matched by product ID rather than position, and bar60's amount and
                // price texts are checked.
                PrepaidItem bar60 = prepaid.prepaidItems.First(i => i.m_data.AppproductID == "bar60");
                Assert.Equal("60金条", bar60.GameMoneyText.text);
                Assert.Equal("6元", bar60.CostText.text);
                long goldBar = GameScene.Game.User.GoldBar;
                Host.Click(bar60.BuyBtn.gameObject);
                // The ?. keeps the wait going while no order has been placed yet.
                client.Until(() => quicksdk.QuickSDK.getInstance().LastOrder?.goodsID == "bar60", "the order sent to billing");
                // The 30 frames give any payment reply room to arrive before the checks; none may
                // change anything.
                for (int i = 0; i < 30; i++) Host.Frame();
                Assert.Equal(goldBar, GameScene.Game.User.GoldBar);
                // The gate keeps recharge amounts by player name, so a missing key means no
                // recharge was recorded.
                Assert.False(client.Server.Gate.Recharged.ContainsKey("Buyer"));
                Assert.Equal(0, SingleInstance<VIPLevelManager>.instance.Vip);
                // The VIP gifts: none reached, so none may be claimed.
                Host.Click(prepaid.VIPGiftBtn.gameObject);
                // Three gift nodes are expected, each labeled with its VIP level once filled.
                // Labels that are still null are not counted.
                client.Until(() => prepaid.VIPGiftItems.Count(n => n.VIPLevel.text != null && n.VIPLevel.text.StartsWith("VIP")) == 3, "the VIP gifts");
                Assert.True(prepaid.VIPGift.activeSelf);
                // At VIP 0 every node shows the same not-claimable status.
                Assert.All(prepaid.VIPGiftItems, n => Assert.Equal("不可领取", n.ReceiveStatus.text));
                Assert.Empty(Host.Errors.Where(e => new[] { "Prepaid", "VIPLevel", "VIPGift", "CConnection.Vip", "SDKManager" }.Any(o => e.ToString().Contains(o))));
            }
        }

        // The recharge window opens from its top-bar icon.
        private static void OpenPrepaid(ClientHarness client)
        {
            // The icon is only active in the hierarchy once the top bar is ready, so the click
            // waits for it.
            client.Until(() => GameScene.Game.TopButtonArrayBox.PrepaidImage.gameObject.activeInHierarchy, "the recharge icon");
            client.Click("PrepaidImage");
            Assert.True(GameScene.Game.UIPrepaidBox.Visible);
        }

        // G9: a VIP gift gives its gold once, at its level (the billing stand-in pays no order, so the recharge is set here).
        [Fact]
        public void AVipGiftGivesItsGoldOnceAtItsLevel()
        {
            using (var client = new ClientHarness())
            {
                // The recharge amount is set before entering, so the VIP data sent on entry
                // includes it. 10 equals the next-VIP cost checked in the first test, reaching the
                // first level and leaving exactly one gift claimable.
                client.Server.Gate.Recharged["贵宾"] = 10;
                Server.GateConnection gate = client.EnterGame("贵宾");
                OpenPrepaid(client);
                UIPrepaid prepaid = GameScene.Game.UIPrepaidBox.uIPrepaid;
                Host.Click(prepaid.VIPGiftBtn.gameObject);
                client.Until(() => prepaid.VIPGiftItems.Count(n => n.ReceiveStatus.text == "领取") == 1, "the VIP 1 gift");
                VIPGiftNode gift = prepaid.VIPGiftItems.First(n => n.ReceiveStatus.text == "领取");
                ClientHarness.Tap(gift.ReceiveBtn);
                // The claim is complete once the node shows the claimed status and the client's
                // gold is 10000.
                client.Until(() => gift.ReceiveStatus.text == "已领取" && GameScene.Game.User.Gold == 10000, "the gift's gold");
                // A second tap on the claimed gift must grant nothing: after a frame the gate's
                // gold is still 10000.
                ClientHarness.Tap(gift.ReceiveBtn);
                Host.Frame();
                Assert.Equal(10000, gate.Gold);
            }
        }

        // G11: the daily-discount window asks the gate for today's offers; buying one goes to billing, which answers
        // unpaid, so the offer stays unbought and nothing is granted.
        [Fact]
        public void DailyDiscountIsListedAndAnUnpaidOfferStaysUnbought()
        {
            using (var client = new ClientHarness())
            {
                client.EnterGame("Bargain");
                client.Until(() => GameScene.Game.TopButtonArrayBox.DayQuotaImage.gameObject.activeInHierarchy, "the daily-discount icon");
                client.Click("DayQuotaImage");
                Assert.True(GameScene.Game.DayQuotaBox.Visible);
                DayQuota quota = GameScene.Game.DayQuotaBox.DayQuota;
                // The first offer's price showing means today's offers have arrived, so the other
                // items' discount and old-price texts can be checked right away.
                client.Until(() => quota.DayQuotaItems[0].Price.text == "￥6", "today's offers");
                Assert.Equal("5折", quota.DayQuotaItems[1].DisCount.text);
                Assert.Equal("原价：￥100元", quota.DayQuotaItems[2].OldPrice.text);
                long gold = GameScene.Game.User.Gold;
                Host.Click(quota.DayQuotaItems[0].Buy.gameObject);
                client.Until(() => quicksdk.QuickSDK.getInstance().LastOrder?.goodsID == "day1", "the order sent to billing");
                for (int i = 0; i < 30; i++) Host.Frame();
                // An unpaid offer keeps its price on display, and the gold stays at its value
                // before the purchase.
                Assert.Equal("￥6", quota.DayQuotaItems[0].Price.text);
                Assert.Equal(gold, GameScene.Game.User.Gold);
                Assert.Empty(Host.Errors.Where(e => new[] { "DayQuota", "CConnection.Vip", "SDKManager" }.Any(o => e.ToString().Contains(o))));
            }
        }

        // G10: the gift packs come from the gate. Before any charge the first-charge pack's button leads to the recharge
        // window; the generous pack is paid through billing, which answers unpaid.
        [Fact]
        public void GiftPacksAreNotGivenBeforeACharge()
        {
            using (var client = new ClientHarness())
            {
                var player = client.EnterGame("Firstcharge");
                // Find can return null before the icon exists, so the null check must come before
                // activeInHierarchy.
                client.Until(() => client.Find("RechargeImage") != null && client.Find("RechargeImage").activeInHierarchy, "the first-charge icon");
                client.Click("RechargeImage");
                RechargeGiftBag first = GameScene.Game.UiRechargeBox.RechargeGift;
                client.Until(() => GameScene.Game.UiRechargeBox.Visible && first.GiftBagName.text == "首充礼包", "the first-charge pack");
                Assert.Equal("6元及以上金额", first.RechargeAmount.text);
                Assert.Equal("充值", first.RechargeLabel.text);
                // Reward amounts are listed in the pack's order.
                Assert.Equal(new[] { "1", "10000", "10" }, first.RewardItems.Select(r => r.num.text));
                // Before any charge this button opens the recharge window instead of claiming the
                // pack.
                Host.Click(first.RechargeBtn.gameObject);
                client.Until(() => GameScene.Game.UIPrepaidBox.Visible, "the recharge window");

                client.Click("GenerousImage");
                GenerousGift generous = GameScene.Game.UiGenerousGiftBox.GenerousGift;
                client.Until(() => GameScene.Game.UiGenerousGiftBox.Visible && generous.Name.text == "豪华礼包", "the generous pack");
                Assert.Equal("98元", generous.RechargeAmount.text);
                Assert.Equal(3, generous.rewards.Count);
                Host.Click(generous.BuyBtn.gameObject);
                // The generous pack is bought directly, so its button sends order gift98.
                client.Until(() => quicksdk.QuickSDK.getInstance().LastOrder?.goodsID == "gift98", "the order sent to billing");
                for (int i = 0; i < 30; i++) Host.Frame();
                // State 0 on both packs means neither was bought nor claimed. Gold stays 0 both at
                // the gate and in the client, and the gate's claim list is empty.
                Assert.Equal(0, generous.data.State);
                Assert.Equal(0, first.data.State);
                Assert.Equal(0, player.Gold);
                Assert.Equal(0, GameScene.Game.User.Gold);
                Assert.Empty(client.Server.Gate.GiftBagsClaimed);
                Assert.Empty(Host.Errors.Where(e => new[] { "GiftBag", "GenerousGift", "RewardItems", "CConnection.Vip" }.Any(o => e.ToString().Contains(o))));
            }
        }
    }
}
