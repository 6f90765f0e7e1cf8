/*
 * Plays NPC features as a player would, through the harness's game gate: talking to the grocer or
 * smith from the quest tracker, buying goods and potions, the forge's strengthen, re-roll, recast,
 * compose, inlay and synthesis panels, the mount window, storage and the companion pick-up filter.
 * Each test enters with its own character name and opens a page with TalkTo and ClickText. It then
 * sets gold or bag contents on the gate to drive a refused case and an accepted one, and checks
 * both the client's panels and the gate's records.
 */
using System;
using System.Linq;
using Client.Controls;
using Client.Scenes;
using Client.Scenes.Views;
using Library;
using Library.Network.ClientPackets;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class NpcTests
    {
        // Taps the quest tracker's talk row that leads to an NPC (TaskNode1 the grocer, TaskNode5 the smith), as the player does.
        internal static void TalkTo(ClientHarness client, int row)
        {
            // Waits for the row's button to exist, so the click is not tried before the tracker is
            // built.
            client.Until(() => client.Find("TaskNode" + row + "/Button") != null, "the talk row");
            client.Click("TaskNode" + row + "/Button");
        }

        // Clicks the NPC page's label with this text (NPC links throttle clicks to one a second).
        internal static void ClickText(ClientHarness client, string text)
        {
            // The deadline is set when the helper is called, so every call waits at least 1.1
            // seconds, just past the throttle, however long ago the last link was clicked. Only an
            // active label counts, and First throws if none matches.
            DateTime after = DateTime.UtcNow.AddSeconds(1.1);
            client.Until(() => DateTime.UtcNow > after, "the link throttle");
            DXLabel label = GameScene.Game.NPCBox.GetComponentsInChildren<DXLabel>().First(l => l.Text == text && l.gameObject.activeInHierarchy);
            Host.Click(label.gameObject);
            Host.Frame();
        }

        // Talks to the smith and opens the forge, with the worn sword in its list.
        private static UIForge OpenForge(ClientHarness client)
        {
            TalkTo(client, 5);
            client.UntilShown("要打造装备吗？");
            ClickText(client, "锻造");
            UIForge forge = GameScene.Game.UIForgeBox.uiForge;
            // Returns once the forge box is visible and its first equipment cell holds an item, so
            // callers can click cell 0 at once.
            client.Until(() => GameScene.Game.UIForgeBox.Visible && !forge.equipmentItems[0].IsEmpty, "the worn sword in the forge");
            return forge;
        }

        [Fact]
        public void TalkingToAnNpcShowsItsPageAndItsLinksLeadOnAndClose()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("问路");
                TalkTo(client, 1);
                client.UntilShown("欢迎光临杂货铺。");
                Assert.True(GameScene.Game.NPCBox.Visible);
                // The gate records which NPC the player is talking to; it goes back to 0 when the
                // dialog closes.
                Assert.Equal(1, gate.TalkingTo);

                // The goods are listed; the first good's stock shows, and a tap on another shows its stock.
                ClickText(client, "购买物品");
                NPCGoodsDialog goods = GameScene.Game.NPCGoodsBox;
                // The grocer lists three goods, and the commodity box fills with the first good's
                // three lots before a tap on the third good swaps them.
                client.Until(() => goods.Visible && goods.Rows.Count == 3, "the NPC's goods");
                client.Until(() => GameScene.Game.NPCCommodityBox.Cells.Count == 3, "the first good's stock");
                Assert.Equal("小飞鞋", goods.Rows[2].Label.Text);
                ClientHarness.Tap(goods.Rows[2]);
                client.Until(() => GameScene.Game.NPCCommodityBox.Cells[0].Good.Item.ItemName == "小飞鞋", "the fly shoes' stock");

                // Potions: too little gold buys none; bought ones reach the bag and the gold shown drops.
                ClickText(client, "返回");
                ClickText(client, "购买药水");
                DXInputWindow input = client.Find("DXInputWindow").GetComponent<DXInputWindow>();
                // Non-numeric text leaves the confirm button disabled.
                client.Type("DXInputWindow/ValueTextBox", "两瓶");
                Assert.False(input.ConfirmButton.Enabled);
                client.Type("DXInputWindow/ValueTextBox", "2");
                // Gold is set on the gate, so the price check happens there: two potions cost 100,
                // and 60 is refused.
                gate.Gold = 60;
                client.Click("DXInputWindow/ConfirmButton");
                client.UntilShown("金币不足，买2瓶需要100金币。");
                client.CloseMessage();
                // With 160 gold, two potions at 50 each leave 60, and the bag's first slot goes
                // from 10 to 12.
                gate.Gold = 160;
                ClickText(client, "购买药水");
                client.Type("DXInputWindow/ValueTextBox", "2");
                client.Click("DXInputWindow/ConfirmButton");
                client.UntilShown("买了2瓶金创药，剩余60金币。");
                client.CloseMessage();
                // The client's gold must follow the gate's.
                client.Until(() => GameScene.Game.InventoryBox.Grid.Grid[0].Item?.Count == 12 && GameScene.Game.User.Gold == 60, "the potions in the bag");

                ClickText(client, "离开");
                client.Until(() => !GameScene.Game.NPCBox.Visible && gate.TalkingTo == 0, "the dialog closed");
            }
        }
        [Fact]
        public void BuyingAChosenLotMovesItToTheBagForItsPriceAndNothingChosenBuysNothing()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("买家");
                TalkTo(client, 1);
                client.UntilShown("欢迎光临杂货铺。");
                ClickText(client, "购买物品");
                NPCCommodity goods = GameScene.Game.NPCCommodityBox;
                client.Until(() => goods.Cells.Count == 3, "the first good's stock");

                // Buy with no lot chosen changes nothing; after 30 frames slot 0 still holds 10.
                Host.Click(goods.BuyBtn.gameObject);
                Host.Run(30);
                Assert.Equal(10, gate.Inventory[0].Count);

                // The second lot costs 50, so 20 gold is refused.
                gate.Gold = 20;
                Host.Click(goods.Cells[1].ItemCell.gameObject);
                Host.Click(goods.BuyBtn.gameObject);
                client.UntilShown("金币不足，金创药(小量)需要50金币。");
                client.CloseMessage();

                // With 120 gold: 120 − 50 = 70 left, the stock drops from 3 cells to 2, and the
                // lot's 20 join slot 0's 10 for 30.
                gate.Gold = 120;
                Host.Click(goods.Cells[1].ItemCell.gameObject);
                Host.Click(goods.BuyBtn.gameObject);
                client.UntilShown("买了金创药(小量) x20，剩余70金币。");
                client.Until(() => goods.Cells.Count == 2, "the lot gone from the stock");
                client.Until(() => GameScene.Game.InventoryBox.Grid.Grid[0].Item.Count == 30, "the lot in the bag");
                Assert.Equal(70, GameScene.Game.User.Gold);
            }
        }
        [Fact]
        public void StrengtheningAWornItemRaisesItsLevelForGoldAndTooLittleGoldIsRefused()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("铁匠徒");
                UIForge forge = OpenForge(client);

                UIEquipIntensify panel = forge.UIEquipIntensify;
                // Selecting the worn sword shows a cost of 1000; the starting gold is under that,
                // so the first press is refused.
                Host.Click(forge.equipmentItems[0].myBtn.gameObject);
                client.Until(() => panel.nameText.text == "木剑" && panel.goldCost.text == "1000", "the strengthening cost");
                Assert.Equal("攻击", panel.oldAttributes[0].attribute.text);
                Host.Click(panel.IntensifyButton.gameObject);
                client.UntilShown("金币不足，需要1000金币。");
                client.CloseMessage();

                // With 5000 gold the sword reaches +1, leaving 4000, and the next level costs
                // 2000; the old and new rows show the current and the next bonus.
                gate.Gold = 5000;
                Host.Click(panel.IntensifyButton.gameObject);
                client.UntilShown("强化成功，当前等级+1。");
                client.Until(() => forge.equipmentItems[0].Stranglevel.text == "+1" && panel.goldCost.text == "2000", "the item at +1");
                Assert.Equal("攻击: 2-5 (攻击: 0-2)", panel.oldAttributes[0].value.text);
                Assert.Equal("攻击: 2-5 (0-4)", panel.newAttributes[0].value.text);
                Assert.Equal(4000, GameScene.Game.User.Gold);

                // The second worn item is strengthened on its own, in defence.
                Host.Click(forge.equipmentItems[1].myBtn.gameObject);
                // The helmet at +0 costs 1000 again, so the cost follows each item's own level:
                // 4000 − 1000 = 3000.
                client.Until(() => panel.nameText.text == "青铜头盔" && panel.oldAttributes[0].attribute.text == "防御", "the helmet");
                Host.Click(panel.IntensifyButton.gameObject);
                client.UntilShown("强化成功，当前等级+1。");
                client.Until(() => panel.oldAttributes[0].value.text == "防御: 1-3 (防御: 0-2)", "the helmet at +1");
                Assert.Equal(3000, gate.Gold);
            }
        }
        [Fact]
        public void ReRollingAWornItemShowsTheNewStatsForGoldAndReplacingKeepsThem()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("洗练师");
                UIForge forge = OpenForge(client);
                Host.Click(forge.BaptizeBtn.gameObject);
                client.Until(() => forge.UIEquipBaptize.gameObject.activeInHierarchy && !forge.equipmentItems[0].IsEmpty, "the re-roll panel");

                // The sword's first stat shows +10 and a re-roll costs 500, so 100 gold is
                // refused.
                Host.Click(forge.equipmentItems[0].myBtn.gameObject);
                UIEquipBaptize baptize = forge.UIEquipBaptize;
                client.Until(() => baptize.nameText.text == "木剑" && baptize.oldAttributes[0].value.text == "+10" && baptize.goldCost.text == "500", "the item's stats");
                gate.Gold = 100;
                Host.Click(baptize.BaptizeButton.gameObject);
                client.UntilShown("金币不足，需要500金币。");
                client.CloseMessage();

                // With 1000 gold the re-roll leaves 500 and shows the new +14 next to the old +10,
                // which stays until Replace.
                gate.Gold = 1000;
                Host.Click(baptize.BaptizeButton.gameObject);
                client.UntilShown("洗练完成。");
                client.CloseMessage();
                client.Until(() => baptize.newAttributes[0].gameObject.activeSelf && baptize.newAttributes[0].value.text == "+14", "the new roll");
                Assert.Equal(500, gate.Gold);
                Assert.Equal("+10", baptize.oldAttributes[0].value.text);

                // Replace moves +14 into the current stats, hides the new row, and the gate keeps
                // 14 as the weapon slot's first re-rolled stat.
                Host.Click(baptize.ReplaceButton.gameObject);
                client.Until(() => baptize.oldAttributes[0].value.text == "+14" && !baptize.newAttributes[0].gameObject.activeSelf, "the new stats kept");
                Assert.Equal(14, gate.WashStats[(int)EquipmentSlot.Weapon][0].Amount);
            }
        }
        [Fact]
        public void RecastingAWornItemDrawsNewSocketsForACharmAndGoldAndNoCharmIsRefused()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("重铸者");
                UIForge forge = OpenForge(client);
                Host.Click(forge.RecostBtn.gameObject);
                client.Until(() => forge.UIRecost.gameObject.activeInHierarchy && !forge.equipmentItems[0].IsEmpty, "the recast panel");

                Host.Click(forge.equipmentItems[0].myBtn.gameObject);
                UIRecost recast = forge.UIRecost;
                // With the bag's one recast charm the counter reads 1/1; after the charm is used
                // it reads 0/1.
                client.Until(() => recast.nameText.text == "木剑" && recast.costNum.text == "1/1" && recast.recostAttributes[1].value.text == "物理防御", "the item's sockets");
                gate.Gold = 5000;
                // The recast asks for confirmation first; success costs 2000 gold (5000 to 3000)
                // plus the charm and redraws the sockets.
                Host.Click(recast.RecostButton.gameObject);
                client.Click("DXMessageBox/YesButton");
                client.UntilShown("重铸成功。");
                client.CloseMessage();
                client.Until(() => recast.costNum.text == "0/1" && recast.recostAttributes[0].value.text == "破坏" && recast.recostAttributes[2].value.text == "灵魂", "the new sockets");
                Assert.Equal(3000, gate.Gold);
                Assert.False(gate.Inventory.Any(i => i?.InfoIndex == Server.GameGate.RecastCharm));

                // The bag's one charm is used up.
                Host.Click(recast.RecostButton.gameObject);
                // With no charm left the recast is refused and no gold is taken.
                client.Click("DXMessageBox/YesButton");
                client.UntilShown("重铸符不足。");
                Assert.Equal(3000, gate.Gold);
            }
        }
        [Fact]
        public void ComposingThreeGemsMakesOneOfTheNextKindForGoldAndTooLittleGoldIsRefused()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("宝石匠");
                UIForge forge = OpenForge(client);
                Host.Click(forge.CompountBtn.gameObject);
                // The bag's five level-1 life gems show as one entry with count 5.
                client.Until(() => forge.UICompount.gameObject.activeInHierarchy && forge.equipmentItems[0].Number.text == "5", "the gems in the compose list");

                Host.Click(forge.equipmentItems[0].myBtn.gameObject);
                UICompount compose = forge.UICompount;
                // Choosing them fills the three inputs and names the level-2 result at 1000 gold;
                // the starting gold is under that.
                client.Until(() => compose.nameText.text == "生命宝石(2级)" && compose.goldCostNum.text == "1000" && compose.gemCompounts[2].GemName.text == "生命宝石(1级)", "the gems put in");
                Host.Click(compose.CompountButton.gameObject);
                client.UntilShown("金币不足，需要1000金币。");
                client.CloseMessage();

                // With 1500 gold three index-60 gems become one index-61 gem: 5 − 3 = 2 left and
                // 1500 − 1000 = 500.
                gate.Gold = 1500;
                Host.Click(compose.CompountButton.gameObject);
                client.UntilShown("合成成功，获得生命宝石(2级)。");
                client.CloseMessage();
                client.Until(() => compose.gemCompounts[1].GemName.text == "生命宝石(1级)" && compose.gemCompounts[2].GemName.text == "" && forge.equipmentItems.Any(e => e.Stranglevel.text == "2级"), "the two gems left and the new one");
                Assert.Equal(500, gate.Gold);
                Assert.Equal(2, gate.Inventory.Single(i => i != null && i.InfoIndex == 60).Count);
                Assert.Equal(1, gate.Inventory.Single(i => i != null && i.InfoIndex == 61).Count);

                // One touch composes every full set the gold pays for.
                gate.Inventory.Single(i => i != null && i.InfoIndex == 60).Count = 8;
                // With 8 gems and 2500 gold, both the gems (6 used) and the gold (2000 used) allow
                // two sets, so gold ends at 500 and level-2 gems at 1 + 2 = 3.
                gate.Gold = 2500;
                Host.Click(compose.OneTouch.gameObject);
                client.UntilShown("一键合成2次。");
                Assert.Equal(500, gate.Gold);
                Assert.Equal(3, gate.Inventory.Single(i => i != null && i.InfoIndex == 61).Count);
            }
        }
        [Fact]
        public void InlayingPunchingAndTakingOutGemsChangeTheSocketsAndTakingOutNeedsGold()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("镶嵌师");
                UIForge forge = OpenForge(client);
                Host.Click(forge.InlayBtn.gameObject);
                client.Until(() => forge.UIGemInlay.gameObject.activeInHierarchy && !forge.equipmentItems[0].IsEmpty, "the inlay panel");

                Host.Click(forge.equipmentItems[0].myBtn.gameObject);
                UIGemInlay inlay = forge.UIGemInlay;
                // The sword's first socket is open for life gems and its third is locked.
                client.Until(() => inlay.NameText.text == "木剑" && inlay.genItems[0].attribute.text == "生命" && inlay.genItems[2].attribute.text == "未解锁", "the sockets");

                // An open socket lists the gems of its kind; clicking one sets it in.
                Host.Click(inlay.genItems[0].bgImage.gameObject);
                // The list shows only the five life gems; setting one puts it in at level 1 and
                // leaves 4.
                client.Until(() => forge.equipmentItems[0].Number.text == "5" && forge.equipmentItems[1].IsEmpty, "the life gems");
                Host.Click(forge.equipmentItems[0].myBtn.gameObject);
                client.UntilShown("镶嵌成功。");
                client.CloseMessage();
                client.Until(() => inlay.genItems[0].attribute.text == "生命+10" && inlay.genItems[0].level.text == "Lv.1" && forge.equipmentItems[0].Number.text == "4", "the gem set in");

                // A closed socket lists the drills; clicking one opens it.
                Host.Click(inlay.genItems[2].bgImage.gameObject);
                // The list now holds the single drill, and using it opens socket 2.
                client.Until(() => forge.equipmentItems[0].Number.text == "1" && forge.equipmentItems[1].IsEmpty, "the drill");
                Host.Click(forge.equipmentItems[0].myBtn.gameObject);
                client.UntilShown("打孔成功，开出DC孔。");
                client.CloseMessage();
                client.Until(() => inlay.genItems[2].attribute.text == "破坏", "the new socket");

                // Taking the gem out costs gold.
                Host.Click(inlay.genItems[0].bgImage.gameObject);
                // Removal asks for confirmation first; the starting gold is under the 500 it
                // costs.
                client.Click("DXMessageBox/YesButton");
                client.UntilShown("金币不足，取下宝石需要500金币。");
                client.CloseMessage();
                // With 800 gold: 800 − 500 = 300, the socket clears and the gem goes back to the
                // bag, making 5 again.
                gate.Gold = 800;
                Host.Click(inlay.genItems[0].bgImage.gameObject);
                client.Click("DXMessageBox/YesButton");
                client.UntilShown("宝石已取下。");
                client.CloseMessage();
                client.Until(() => inlay.genItems[0].attribute.text == "生命" && !inlay.genItems[0].iconImage.gameObject.activeSelf, "the socket empty again");
                Assert.Equal(300, gate.Gold);
                Assert.Equal(5, gate.Inventory.Single(i => i != null && i.InfoIndex == 60).Count);
            }
        }
        [Fact]
        public void SynthesisTakesTheChosenItemMaterialsAndGoldForTheRecipesItemAndNothingChosenIsRefused()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("合成师");
                UIForge forge = OpenForge(client);
                Host.Click(forge.SynthesisBtn.gameObject);
                client.Until(() => forge.UISynthesis.gameObject.activeInHierarchy && !forge.equipmentItems[0].IsEmpty, "the recipes");

                Host.Click(forge.equipmentItems[0].myBtn.gameObject);
                UISynthesis synthesis = forge.UISynthesis;
                // The recipe names its result and lists its inputs; pressing synthesise before the
                // item is chosen is refused.
                client.Until(() => synthesis.nameText.text == "青铜剑" && synthesis.equipStuffs[2].EquipCompount[0].EquipName.text == "3-3", "the recipe");
                Host.Click(synthesis.CompountButton.gameObject);
                client.UntilShown("你的武器还没有选择完成！");

                // The item to remake is chosen from the bag in the chooser.
                Host.Click(synthesis.equipStuffs[0].EquipCompount[0].EquipButton.gameObject);
                // The chooser lists bag items for the weapon input; taking the first and
                // confirming closes it and fills the input.
                DXOptionalBox chooser = GameScene.Game.dXOptionalBox;
                client.Until(() => chooser.Visible && chooser.TitleLabel.Text == "武器选择", "the chooser");
                Host.Click(chooser.OptionalBox.OptionalItems[0].Item);
                Host.Click(chooser.YesButton.gameObject);
                client.Until(() => !chooser.Visible && synthesis.equipStuffs[0].EquipCompount[0].EquipName.text == "1-1", "the sword chosen");

                // Luck charms raise the rate.
                Host.Click(synthesis.equipStuffs[1].EquipCompount[0].EquipButton.gameObject);
                // Adding 3 charms shows a 30% rate.
                client.Type("DXItemAmountWindow/AmountBox/ValueTextBox", "3");
                client.Click("DXItemAmountWindow/ConfirmButton");
                client.Until(() => synthesis.SuccessRateText.text == "成功率：30%", "the rate");

                // Synthesis costs 2000: refused at first, then 2500 − 2000 = 500. The gate's bag
                // gains one item 66, keeps no item 3 or 65, and holds 2 of item 64.
                Host.Click(synthesis.CompountButton.gameObject);
                client.UntilShown("金币不足，合成需要2000金币。");
                client.CloseMessage();
                gate.Gold = 2500;
                Host.Click(synthesis.CompountButton.gameObject);
                client.UntilShown("合成成功，获得青铜剑。");
                Assert.Equal(500, gate.Gold);
                Assert.Equal(1, gate.Inventory.Count(i => i != null && i.InfoIndex == 66));
                Assert.Equal(0, gate.Inventory.Count(i => i != null && (i.InfoIndex == 3 || i.InfoIndex == 65)));
                Assert.Equal(2, gate.Inventory.Single(i => i != null && i.InfoIndex == 64).Count);
            }
        }
        [Fact]
        public void TheMountWindowOpensItsStorageWithTheHorsesOwned()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("骑手");
                TalkTo(client, 5);
                client.UntilShown("要打造装备吗？");
                ClickText(client, "坐骑");
                MountDialog mount = GameScene.Game.MountBox;
                // The mount window shows the horse being ridden with its stats; its storage button
                // opens a box listing both horses owned.
                client.Until(() => mount.Visible && mount.Namelabel.Text == "褐色马", "the horse ridden");
                Assert.Equal("1-3", mount.DisplayStats[Stat.Accuracy].Text);
                Assert.Equal("50", mount.DisplayStats[Stat.MaxBagWeight].Text);
                Host.Click(GameScene.Game.MountBox.MountWareHouse.gameObject);
                client.Until(() => GameScene.Game.NPCMountStorageBox.Visible, "the mount storage");
                client.UntilShown("褐色马");
                client.UntilShown("白马");
            }
        }
        [Fact]
        public void StorageTakesOutTheTappedItemToTheBagAndStoresTheTappedBagItem()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("存货");
                TalkTo(client, 1);
                client.UntilShown("欢迎光临杂货铺。");
                ClickText(client, "仓库");
                StorageDialog storage = GameScene.Game.StorageBox;
                DXItemCell[] bag = GameScene.Game.InventoryBox.Grid.Grid;
                client.Until(() => storage.Visible, "the storage");
                client.UntilShown("金创药(小量) x20");

                // Nothing chosen: nothing is taken out.
                Host.Click(storage.ClearButton.gameObject);
                // Take-out with no storage cell chosen leaves slot 0 at 10.
                Host.Run(30);
                Assert.Equal(10, gate.Inventory[0].Count);

                // Taking out the stored lot moves its 20 onto slot 0's 10, making 30, and empties
                // the gate's storage.
                ClientHarness.Tap(storage.Grid.Grid[0]);
                Host.Click(storage.ClearButton.gameObject);
                client.Until(() => storage.Grid.Grid[0].Item == null && bag[0].Item.Count == 30, "the item taken out to the bag");
                Assert.Empty(gate.Storage);

                // Depositing the bag slot moves all 30 back to storage cell 0.
                ClientHarness.Tap(bag[0]);
                client.Click("DepositButton");
                client.Until(() => storage.Grid.Grid[0].Item?.Count == 30 && bag[0].Item == null, "the bag's potions stored");
            }
        }

        // D11: the pick-up ticks saved before (kept by the gate) fill the filter when the grocer's pet link opens the companion.
        [Fact]
        public void ThePickUpFilterShowsTheTicksTheGateKept()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // The set is stored on the gate under the character's name before it enters the
                // game.
                client.Server.Gate.PickUpSettings["驯兽"] = new PickUpSet { Weapon = true, Nothing = true, Torch = true, Ore = true, Flower = true, Emblem = true };
                client.EnterGame("驯兽");
                TalkTo(client, 1);
                client.UntilShown("欢迎光临杂货铺。");
                ClickText(client, "宠物");
                client.Click("CompanionDialog/PickUpButton");
                CompanionPickUp filter = GameScene.Game.CompanionPickUpBox;
                // Armour, which is not in the kept set, stays unticked, and select-all stays off
                // with only some kinds ticked.
                client.Until(() => filter.Visible && filter.Weapon.Checked, "the kept ticks");
                Assert.True(filter.Gold.Checked && filter.other.Checked && filter.Torch.Checked);
                Assert.False(filter.Armour.Checked || filter.SelAll.Checked);
            }
        }
    }
}
