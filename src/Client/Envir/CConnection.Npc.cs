// Part of the game-gate connection: NPC pages and shop goods go to the NPC dialog, the forge's replies to its panels.
using Client.Controls;
using Client.Models;
using Client.Scenes;
using Library;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        public void Process(S.NPCResponse p)
        {
            GameScene.Game?.NPCBox?.Response(p);
        }

        public void Process(S.ShopAllItemClass p)
        {
            GameScene.Game?.NPCBox?.Response(p);
        }

        // A good's stock: the lots show in the commodity window beside the goods.
        public void Process(S.ShopOneItemList p)
        {
            if (GameScene.Game == null) return;
            GameScene.Game.NPCCommodityBox.Visible = true;
            GameScene.Game.NPCBox.Response(p);
        }

        // The worn items, as the character window and the forge's bag show them.
        public void Process(S.EquipmentItems p)
        {
            if (GameScene.Game == null) return;
            foreach (ClientUserItem item in p.Items)
            {
                item.Info = Globals.GetItemInfo(item.InfoIndex);
                GameScene.Game.Equipment[item.Slot] = item;
            }
            if (GameScene.Game.UIForgeBox.Visible) GameScene.Game.UIForgeBox.uiForge.InitRightBag();
        }

        public void Process(S.UpdateItem p)
        {
            if (GameScene.Game == null || p.Grid != GridType.Equipment) return;
            p.Item.Info = Globals.GetItemInfo(p.Item.InfoIndex);
            GameScene.Game.Equipment[p.Slot] = p.Item;
            GameScene.Game.UIForgeBox.uiForge.UpdateItem(p);
        }

        public void Process(S.selectStrengThen p)
        {
            GameScene.Game?.UIForgeBox.uiForge.UIEquipIntensify.InitPanel(p);
        }

        // The storage's size and items: the storage window shows them beside the NPC dialog.
        public void Process(S.StorageItems p)
        {
            if (GameScene.Game == null) return;
            GameScene.Game.StorageSize = p.Size;
            ClientUserItem[] grid = new ClientUserItem[p.Size];
            foreach (ClientUserItem item in p.Items)
            {
                item.Info = Globals.GetItemInfo(item.InfoIndex);
                grid[item.Slot] = item;
            }
            GameScene.Game.StorageBox.Grid.ItemGrid = grid;
            GameScene.Game.StorageBox.Visible = true;
            GameScene.Game.StorageBox.RefreshStorage();
        }

        public void Process(S.MountStorage p)
        {
            if (GameScene.Game == null) return;
            GameScene.Game.NPCMountStorageBox.HorseTypes = p.Horses;
            GameScene.Game.NPCMountStorageBox.UpdateScrollBar();
        }

        // The horse ridden and its stats, sent when the mount window opens.
        public void Process(S.MountInformation p)
        {
            if (GameScene.Game == null) return;
            GameScene.Game.MountBox.horseType = p.Horse;
            GameScene.Game.MountBox.keyValuePairs = p.Stats;
            GameScene.Game.MountBox.Refresh();
        }

        // The pick-up ticks the gate keeps, sent when the companion window opens ("其他" ticks the hidden kinds with it).
        public void Process(S.PickUpSettings p)
        {
            CompanionPickUp box = GameScene.Game?.CompanionPickUpBox;
            if (box == null) return;
            box.Weapon.Checked = p.Set.Weapon; box.Armour.Checked = p.Set.Armour; box.Helmet.Checked = p.Set.Helmet; box.Shield.Checked = p.Set.Shield;
            box.Necklace.Checked = p.Set.Necklace; box.Bracelet.Checked = p.Set.Bracelet; box.Ring.Checked = p.Set.Ring; box.Shoes.Checked = p.Set.Shoes;
            box.Book.Checked = p.Set.Book; box.Meat.Checked = p.Set.Meat; box.Consumable.Checked = p.Set.Consumable; box.ItemPart.Checked = p.Set.ItemPart;
            box.DarkStone.Checked = p.Set.DarkStone; box.System.Checked = p.Set.System; box.Poison.Checked = p.Set.Poison; box.Common.Checked = p.Set.Common;
            box.Superior.Checked = p.Set.Superior; box.Elite.Checked = p.Set.Elite; box.Gold.Checked = p.Set.Nothing; box.other.Checked = p.Set.Torch;
        }

        public void Process(S.SelectWashItem p)
        {
            GameScene.Game?.UIForgeBox.uiForge.UIEquipBaptize.InitPanel(p);
        }

        public void Process(S.selectRecast p)
        {
            GameScene.Game?.UIForgeBox.uiForge.UIRecost.InitPanel(p);
        }

        // The chosen gem for composing; the gem list is read again from the bag, which may have changed.
        public void Process(S.selectGem p)
        {
            if (GameScene.Game == null) return;
            GameScene.Game.UIForgeBox.uiForge.SetRightBagType(ItemType.Gem);
            GameScene.Game.UIForgeBox.uiForge.UICompount.InitPanel(p);
        }

        public void Process(S.SelectGemInlayItem p)
        {
            GameScene.Game?.UIForgeBox.uiForge.UIGemInlay.InitPanel(p);
        }

        // The synthesis tab: its recipes fill the forge's list, a chosen recipe the panel.
        public void Process(S.EquipSynthesis p)
        {
            GameScene.Game?.UIForgeBox.uiForge.InitRightBagSynthesis(p);
        }

        public void Process(S.Synthesis p)
        {
            GameScene.Game?.UIForgeBox.uiForge.UISynthesis.InitPanel(p);
        }

        public void Process(S.GoodBought p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            DXMessageBox.Show(p.Message, "购买");
        }

        public void Process(S.ForgeResult p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            DXMessageBox.Show(p.Message, "锻造");
        }
    }
}
