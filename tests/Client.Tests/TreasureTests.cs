/*
 * Drives the treasure hunt window through draws, its depot and its removal actions, checking gold
 * and item counts on the gate, on the client and in the window. Count tallies the filled slots of
 * an item grid, and Confirm clicks a button and then the Yes of the confirmation box it opens. The
 * steps run in order on one character, and each waits for the depot count to settle before the
 * next step begins.
 */
using System.Linq;
using Client.Controls;
using Client.Scenes;
using Library;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class TreasureTests
    {
        /// <summary>
        /// Empty slots are null, so only non-null entries are counted.
        /// </summary>
        private static int Count(ClientUserItem[] grid) => grid.Count(i => i != null);

        private static void Confirm(ClientHarness client, DXButton button)
        {
            Host.Click(button.gameObject);
            client.Click("DXMessageBox/YesButton");
        }

        [Fact]
        public void DrawsTakeGoldAndFillTheDepotWhichIsTakenOutOrDeleted()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("寻宝");
                // 5000 gold is below the 10000 that one draw costs, as the refusal message states,
                // so the gold must stay unchanged.
                gate.Gold = 5000;
                client.Until(() => GameScene.Game.InventoryBox.Grid.ItemGrid != null, "the bag");
                int bag = Count(gate.Inventory);
                client.Until(() => GameScene.Game.TopButtonArrayBox.TreasureHuntImage.gameObject.activeInHierarchy, "the hunt's top-bar icon");
                client.Click("TreasureHuntImage");
                TreasureHuntDialog hunt = GameScene.Game.TreasureHuntBox;
                Assert.True(hunt.Visible);
                Assert.Equal("木剑", hunt.ShowCells[0].Item.Info.ItemName);
                Assert.Equal("1万金币", hunt.OnceCostLabel.Text);

                // Not enough gold: nothing is drawn and the hunt can start again.
                Host.Click(hunt.OnceButton.gameObject);
                client.UntilShown("金币不足，寻宝1次需要10000金币。");
                client.CloseMessage();
                Assert.False(hunt.TreasureHunting);
                Assert.Equal(5000, gate.Gold);

                // With 200000 gold, ten draws leave 110000, so the ten cost 90000 together, or
                // 9000 a draw; the gate and the user's gold must agree.
                gate.Gold = 200000;
                Host.Click(hunt.TenButton.gameObject);
                client.Until(() => Count(hunt.TreasureDepot) == 10, "ten prizes in the depot");
                Assert.Equal(110000, gate.Gold);
                Assert.Equal(110000, GameScene.Game.User.Gold);
                Assert.Equal(10, hunt.History.Count);
                Assert.StartsWith("寻宝获得", hunt.History[0].Text);

                // A second draw while one is under way is refused by the window.
                Host.Click(hunt.OnceButton.gameObject);
                Host.Click(hunt.OnceButton.gameObject);
                client.UntilShown("正在寻宝中！请稍后.");
                client.CloseMessage();
                client.Until(() => Count(hunt.TreasureDepot) == 11, "the single prize");
                Assert.Equal(100000, gate.Gold);

                Host.Click(hunt.OpenDepot.gameObject);
                Assert.True(hunt.DepotPanel.Visible);
                Host.Click(hunt.DepotGrids.Grid[153].gameObject);
                // The first depot item is captured before its slot is clicked, so its Index can be
                // looked for in the bag after it moves.
                ClientUserItem first = hunt.TreasureDepot[0];
                Host.Click(hunt.DepotGrids.Grid[0].gameObject);
                client.Until(() => Count(hunt.TreasureDepot) == 10, "the prize taken out");
                client.Until(() => GameScene.Game.InventoryBox.Grid.ItemGrid.Any(i => i != null && i.Index == first.Index), "the prize in the bag");

                // Taking all out moves the other 10 prizes, so the bag gains 11 over its starting
                // count: 1 taken out singly plus these 10.
                Confirm(client, hunt.AllReceive);
                client.Until(() => Count(hunt.TreasureDepot) == 0, "the depot emptied into the bag");
                client.Until(() => Count(GameScene.Game.InventoryBox.Grid.ItemGrid) == bag + 11, "every prize in the bag");

                Host.Click(hunt.RetPage.gameObject);
                Host.Click(hunt.TenButton.gameObject);
                client.Until(() => Count(hunt.TreasureDepot) == 10, "ten more prizes");
                Host.Click(hunt.OpenDepot.gameObject);
                // Deleting all clears the ten new prizes without adding to the bag, which still
                // holds bag + 11, and no error at all may have been logged.
                Confirm(client, hunt.AllDelete);
                client.Until(() => Count(hunt.TreasureDepot) == 0, "the depot deleted");
                Assert.Equal(bag + 11, Count(gate.Inventory));
                Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
            }
        }
    }
}
