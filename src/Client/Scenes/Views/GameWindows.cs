// Small game windows that the first-commit files reach through GameScene (members they call only).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Client.Controls;
using Client.Envir;
using Client.Models;
using Client.UserModels;
using Library;
using Library.SystemModels;
using UnityEngine;

namespace Client.Scenes.Views
{
    /// <summary>
    /// Base for the small game windows: no window type, fixed size, and visibility left to the code
    /// that shows them.
    /// </summary>
    public abstract class GameWindow : DXWindow
    {
        public override WindowType Type => WindowType.None;
        public override bool CustomSize => false;
        public override bool AutomaticVisiblity => false;

        // A labelled button on the window, named for the player's `click`.
        protected DXButton NewButton(string name, string text, Action click)
        {
            DXButton button = DXManager.InitObject<DXButton>();
            button.name = name;
            button.Parent = this;
            button.Label.Text = text;
            // The click handler ignores sender and arguments. Size and location are not set here,
            // so callers place the returned button.
            button.MouseClick += (o, e) => click();
            return button;
        }
    }

    public sealed class ChatTextDialog : GameWindow
    {
        public void StartPM(string name)
        {
            // Forwards to the chat box, and does nothing if it is missing. GameScene.Game itself
            // must exist.
            GameScene.Game.ChatContentBox?.StartPM(name);
        }
    }

    public class NPCWindow : GameWindow
    {
    }

    public sealed class NPCRefineRetrieveDialog : NPCWindow
    {
        public List<ClientUserItem> RetrieveList = new List<ClientUserItem>();

        public void RefreshList()
        {
            // Refreshing only empties the list; nothing is added here.
            RetrieveList.Clear();
        }
    }

    // The NPC's goods, a page of rows at a time (ten, as the stock window pages its lots); a tap on a row asks for that good's stock.
    public sealed class NPCGoodsDialog : NPCWindow
    {
        public const int GoodsPerPage = 10;
        public List<NPCGood> Goods = new List<NPCGood>();
        public List<DXButton> Rows = new List<DXButton>();
        /// <summary>
        /// Zero-based page being shown; ShowPage keeps it within the goods' page range.
        /// </summary>
        public int Page;

        protected override void Awake()
        {
            base.Awake();
            // The buttons pass Page ±1 and let ShowPage clamp it, so a click past the first or
            // last page redraws the same page.
            NewButton("PreviousPageButton", "上一页", () => ShowPage(Page - 1)).Location = new Vector2Int(10, 260);
            NewButton("NextPageButton", "下一页", () => ShowPage(Page + 1)).Location = new Vector2Int(100, 260);
        }

        public void NewGoods(List<NPCGood> goods)
        {
            // A null list becomes empty. The first page is shown, and the commodity box gets the
            // first good, or null when there are none.
            Goods = goods ?? new List<NPCGood>();
            ShowPage(0);
            GameScene.Game.NPCCommodityBox?.UpdateCommoditys(Goods.Count > 0 ? Goods[0] : null);
        }

        private void ShowPage(int page)
        {
            // Clamps to 0..last page. With 25 goods the last page is (25-1)/10 = 2, so 3 becomes 2
            // and -1 becomes 0. With no goods, (0-1)/10 truncates to 0.
            Page = Math.Max(0, Math.Min(page, (Goods.Count - 1) / GoodsPerPage));
            // Rows are rebuilt from scratch on every page change.
            foreach (DXButton row in Rows) row.Dispose();
            Rows.Clear();
            // Covers indexes Page*10 to the lesser of Count and (Page+1)*10, minus one. Page 2 of
            // 25 goods shows 20..24.
            for (int i = Page * GoodsPerPage; i < Math.Min(Goods.Count, (Page + 1) * GoodsPerPage); i++)
            {
                NPCGood good = Goods[i];
                // `good` is declared inside the loop, so each row's click sends its own good's
                // index. The row's text is null when the good has no item.
                DXButton row = NewButton("GoodRow", good.Item?.ItemName, () => CEnvir.Enqueue(new Library.Network.ClientPackets.SelectGood { GoodIndex = good.Index }));
                // Rows stack 22 apart from y 30, so the tenth sits at 30+9*22 = 228, above the
                // paging buttons at 260.
                row.Location = new Vector2Int(10, 30 + Rows.Count * 22);
                Rows.Add(row);
            }
        }

        public void Buy()
        {
            NPCCommodity box = GameScene.Game.NPCCommodityBox;
            // Needs the commodity box and its selected cell. It sends that cell's good together
            // with the box's Indexes.
            CEnvir.Enqueue(new Library.Network.ClientPackets.BuyGood { GoodIndex = box.SelectedCell.Good.Index, ItemIndex = box.Indexes });
        }
    }

    public sealed class InventoryDialog : GameWindow
    {
        public DXItemGrid Grid;
        public DXButton Deposit, RefreshBtn;

        protected override void Awake()
        {
            base.Awake();
            Grid = DXManager.InitObject<DXItemGrid>();
            Grid.Parent = this;
            Grid.GridType = GridType.Inventory;
            // The bag grid is 8 by 5, 40 cells.
            Grid.GridSize = new Vector2Int(8, 5);
            // Stores the bag item tapped last (the storage shows this button).
            Deposit = NewButton("DepositButton", "存入", () =>
            {
                // A null selection or a cell from another grid fails this test and nothing is
                // sent.
                if (GameScene.Game.SelectedCell?.GridType != GridType.Inventory) return;
                CEnvir.Enqueue(new Library.Network.ClientPackets.StoreItem { Slot = GameScene.Game.SelectedCell.Slot });
                // Clearing the selection keeps a second tap from sending the same slot again.
                GameScene.Game.SelectedCell = null;
            });
            // Created with no label or click handler here.
            RefreshBtn = DXManager.InitObject<DXButton>();
            RefreshBtn.Parent = this;
        }
    }

    public sealed class CharacterDialog : GameWindow
    {
        /// <summary>
        /// Empty until Awake replaces it with one cell per equipment slot.
        /// </summary>
        public DXItemCell[] Grid = new DXItemCell[0];
        public DXButton TitleButton;

        protected override void Awake()
        {
            base.Awake();
            // The character's titles open from here (nothing else in the client opens the title window).
            TitleButton = NewButton("TitleButton", "称号", () => GameScene.Game.UITitleBox.Visible = true);
            // Reads GameScene.Game.Equipment, so the game scene and its equipment array must exist
            // before this window wakes. Every cell shares that array as its ItemGrid, and cell i
            // shows slot i.
            ClientUserItem[] equipment = GameScene.Game.Equipment;
            Grid = new DXItemCell[equipment.Length];
            for (int i = 0; i < Grid.Length; i++)
            {
                Grid[i] = DXManager.InitObject<DXItemCell>();
                Grid[i].Parent = this;
                Grid[i].ItemGrid = equipment;
                Grid[i].Slot = i;
                Grid[i].GridType = GridType.Equipment;
            }
        }

        public void ApplySettings()
        {
        }
    }

    public sealed class MonsterDialog : GameWindow
    {
        private MonsterObject monster;
        // The chosen monster shows with its name; none hides the window.
        public MonsterObject Monster
        {
            get { return monster; }
            set
            {
                // Setting the monster also sets visibility. On null the title keeps the previous
                // name.
                monster = value;
                Visible = value != null;
                if (value != null) TitleLabel.Text = value.Name;
            }
        }
        /// <summary>
        /// Set true by the collection button. Nothing in this class clears it.
        /// </summary>
        public bool IsHarvest;
        public DXButton CollectionButton;

        protected override void Awake()
        {
            base.Awake();
            // Starts hidden; showing it is left to other code.
            CollectionButton = DXManager.InitObject<DXButton>();
            CollectionButton.Parent = this;
            CollectionButton.Visible = false;
            CollectionButton.MouseClick += (o, e) => IsHarvest = true;
        }
    }

    public sealed class MarketPlaceDialog : GameWindow
    {
        public DXTabControl TabControl;
        public DXTab StoreTab, BullionStoreTab, SearchTab, ConsignTab;

        protected override void Awake()
        {
            base.Awake();
            TabControl = DXManager.InitObject<DXTabControl>();
            TabControl.Parent = this;
            // Tabs are added in the order store, bullion store, search, consign.
            StoreTab = NewTab("商城");
            BullionStoreTab = NewTab("金条商城");
            SearchTab = NewTab("搜索");
            ConsignTab = NewTab("寄售");
        }

        private DXTab NewTab(string text)
        {
            DXTab tab = DXManager.InitObject<DXTab>();
            // Tabs parent to TabControl, so it must be created before NewTab is called.
            tab.Parent = TabControl;
            tab.TabButton.Label.Text = text;
            return tab;
        }
    }

    public sealed class CompanionDialog : GameWindow
    {
        public DXButton PickUpButton;

        protected override void Awake()
        {
            base.Awake();
            // Only opens the companion pick-up settings window.
            PickUpButton = NewButton("PickUpButton", "拾取设置", () => GameScene.Game.CompanionPickUpBox.Visible = true);
        }
    }

    public sealed class GroupDialog : GameWindow
    {
        public List<string> Members = new List<string>();
    }

    public sealed class MagicCell : DXControl
    {
        public ClientUserMagic Magic;
        public DXLabel KeyLabel;

        // The magic's key in the skill bar's current set.
        public void Refresh()
        {
            int set = GameScene.Game.MagicBarBox.SpellSet;
            // SpellSet 1, 2 and 3 pick their own keys. Any other value, 4 or otherwise, uses
            // Set4Key.
            SpellKey key = set == 1 ? Magic.Set1Key : set == 2 ? Magic.Set2Key : set == 3 ? Magic.Set3Key : Magic.Set4Key;
            // The label shows the key enum member's Description attribute, or an empty string when
            // it has none.
            KeyLabel.Text = typeof(SpellKey).GetMember(key.ToString())[0].GetCustomAttribute<DescriptionAttribute>()?.Description ?? string.Empty;
        }
    }

    public sealed class MagicDialog : GameWindow
    {
        public Dictionary<MagicInfo, MagicCell> Magics = new Dictionary<MagicInfo, MagicCell>();

        // One cell per magic the user has, with its key.
        public void UpdateMagics()
        {
            // Every call disposes all cells and rebuilds one per current magic.
            foreach (MagicCell cell in Magics.Values) cell.Dispose();
            Magics.Clear();
            foreach (ClientUserMagic magic in MapObject.User.Magics.Values)
            {
                MagicCell cell = DXManager.InitObject<MagicCell>();
                cell.name = "MagicCell";
                cell.Parent = this;
                // Cells stack 40 apart from y 40, in the order the user's magic dictionary yields
                // them.
                cell.Location = new Vector2Int(10, 40 + Magics.Count * 40);
                cell.Magic = magic;
                // KeyLabel must exist before Refresh, which writes its text.
                cell.KeyLabel = DXManager.InitObject<DXLabel>();
                cell.KeyLabel.Parent = cell;
                cell.Refresh();
                Magics[magic.Info] = cell;
            }
        }
    }

    public sealed class MapDialog : GameWindow
    {
        // An NPC entry of the game data (the settings push each one): the NPCs it stands for on the map show their names as the settings say.
        public void Updates(NPCInfo info)
        {
            // Matches by NPCInfo reference among the map's NPC objects, and asks each match to
            // refresh its name.
            foreach (NPCObject npc in GameScene.Game.MapControl.Objects.OfType<NPCObject>().Where(n => n.NPCInfo == info)) npc.NameChanged();
        }
    }
}
