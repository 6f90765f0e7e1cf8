/*
 * Builds a fixed, non-movable strip that holds currency images and labels, safe-zone and auto-path
 * notices, a shoe button and a friend-request icon, all created in Awake and mostly hidden until
 * other code shows them. A click on the shoe button either offers to open the store (when its
 * label reads "x0") or scans the inventory for shoe items, picks a kind and a slot, and calls
 * FlyShoes. FlyShoes enqueues a FlyingTeleport packet aimed at the last point of the route chosen
 * by XFShoesType and then turns auto-pathing off. XFShoesType, and FileName for cross-map trips,
 * must be set before a click, because FlyShoes reads them. Two coroutines hide the zone notices
 * after a delay, and Dispose releases every child control.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Client.Controls;
using Client.Envir;
using SingleInstance;
using Client.Scenes;

namespace Client.UserModels
{
    /// <summary>
    /// The overrides below give the window no WindowType and turn off custom sizing and automatic
    /// visibility, so other code must show and hide it itself.
    /// </summary>
    public class BullionDialog : DXWindow
    {
        public DXImageControl BullionImg;
        public DXLabel BullionLabel;
        public DXImageControl GoldImg;
        public DXLabel GoldLabel;
        public DXLabel AttackLockLabel;
        public DXLabel SafeZoneLabel;
        public DXLabel AdventureZoneLabel;
        public DXLabel AutoPathLabel;
        /// <summary>
        /// Its label text doubles as the shoe count shown to the player, and the click handler
        /// tests that text for "x0".
        /// </summary>
        public DXButton XFShoesButton;
        /// <summary>
        /// Chooses which route FlyShoes reads its destination from: quest route, cross-map location
        /// list or current path.
        /// </summary>
        public XFShoesType XFShoesType;
        public DXImageControl ApplyFriedsImg;
        public long Fly;//小飞鞋
        public long smallFly;//小小飞鞋
        public long midFly;//中飞鞋
        public long BigFly;//大飞鞋
        public long ExtraFly;//特飞鞋
        public long Count;//传送鞋数量
        /// <summary>
        /// Map file name sent as the destination only for XFShoesType.CrossMap; the other cases
        /// take the map from the route data.
        /// </summary>
        public string FileName;
        public override WindowType Type
        {
            get { return WindowType.None; }
        }
        public override bool CustomSize
        {
            get { return false; }
        }
        public override bool AutomaticVisiblity
        {
            get { return false; }
        }

        protected override void Awake()
        {
            // The base setup runs first, so every setting assigned below overrides whatever it
            // set.
            base.Awake();
            gameObject.name = "BullionDialog";
            HasTitle = false;
            HasFooter = false;
            HasTopBorder = false;
            TitleLabel.Visible = false;
            CloseButton.Visible = false;
            Opacity = 0F;
            BackColour = new Color(0.0627451f, 0.03137255f, 0.03137255f, 0.5882353f);
            ForeColour = new Color(0.0627451f, 0.03137255f, 0.03137255f, 0.5882353f);
            Movable = false;
            DrawTexture = true;
            // The window is 50 pixels high, so AttackLockLabel (y 52) and ApplyFriedsImg (y 75)
            // are placed below its lower edge.
            Size = new Vector2Int(366, 50);

            BullionImg = DXManager.InitObject<DXImageControl>();
            BullionImg.Parent = this;
            BullionImg.LibraryFile = Library.LibraryFile.ProgUse;
            BullionImg.Index = 125;
            BullionImg.Visible = false;
            BullionImg.Location = new Vector2Int(8, 10);

            BullionLabel = DXManager.InitObject<DXLabel>();
            BullionLabel.Text = "0";
            BullionLabel.Parent = this;
            BullionLabel.Visible = false;
            BullionLabel.Font = new Controls.Font(Envir.CEnvir.font, Envir.CEnvir.FontSize(20F));
            BullionLabel.ForeColour = UnityEngine.Color.white;
            BullionLabel.Location = new Vector2Int(44, 9);

            GoldImg = DXManager.InitObject<DXImageControl>();
            GoldImg.Parent = this;
            GoldImg.LibraryFile = Library.LibraryFile.ProgUse;
            GoldImg.Index = 123;
            GoldImg.Visible = false;
            GoldImg.Location = new Vector2Int(162, 10);

            GoldLabel = DXManager.InitObject<DXLabel>();
            GoldLabel.Parent = this;
            GoldLabel.Text = "0";
            GoldLabel.Visible = false;
            GoldLabel.Font = new Controls.Font(Envir.CEnvir.font, Envir.CEnvir.FontSize(20F));
            GoldLabel.ForeColour = UnityEngine.Color.white;
            GoldLabel.Location = new Vector2Int(196, 9);

            AttackLockLabel = DXManager.InitObject<DXLabel>();
            AttackLockLabel.Parent = this;
            AttackLockLabel.Font = new Controls.Font(Envir.CEnvir.font, Envir.CEnvir.FontSize(10F));
            AttackLockLabel.ForeColour = UnityEngine.Color.green;
            AttackLockLabel.Location = new Vector2Int(4, 52);
            // Starts empty and visible; its text and colour are left to other code.
            AttackLockLabel.Text = "";

            SafeZoneLabel = DXManager.InitObject<DXLabel>();
            SafeZoneLabel.Parent = this;
            SafeZoneLabel.Visible = false;
            SafeZoneLabel.Text = "进入安全区";
            SafeZoneLabel.Font = new Controls.Font(Envir.CEnvir.font, Envir.CEnvir.FontSize(20F));
            SafeZoneLabel.ForeColour = new Color(0.32941177f, 0.54509807f, 0.32941177f);

            AdventureZoneLabel = DXManager.InitObject<DXLabel>();
            AdventureZoneLabel.Parent = this;
            AdventureZoneLabel.Visible = false;
            AdventureZoneLabel.Text = "离开安全区";
            AdventureZoneLabel.Font = new Controls.Font(Envir.CEnvir.font, Envir.CEnvir.FontSize(20F));
            AdventureZoneLabel.ForeColour = new Color(0.25490198f, 0.4117647f, 0.88235295f);

            AutoPathLabel = DXManager.InitObject<DXLabel>();
            AutoPathLabel.Parent = this;
            AutoPathLabel.Visible = false;
            AutoPathLabel.Text = "自动寻路中...";
            AutoPathLabel.Font = new Controls.Font(Envir.CEnvir.font, Envir.CEnvir.FontSize(20F));
            AutoPathLabel.ForeColour = new Color(0.8039216f, 0.7764706f, 0.4509804f);

            XFShoesButton = DXManager.InitObject<DXButton>();
            XFShoesButton.Parent = this;
            XFShoesButton.LibraryFile = Library.LibraryFile.ProgUse;
            XFShoesButton.Index = 8317;
            XFShoesButton.Visible = false;
            // "x0" is the starting text, and XFShoesButton_MouseClick treats this exact string as
            // having no shoes.
            XFShoesButton.Label.Text = $"x0";
            XFShoesButton.Label.Location = new Vector2Int(30, 10);
            XFShoesButton.Label.ForeColour = UnityEngine.Color.white;
            XFShoesButton.Label.Font = new Controls.Font(Envir.CEnvir.font, Envir.CEnvir.FontSize(15F));
            XFShoesButton.Label.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            XFShoesButton.MouseClick += XFShoesButton_MouseClick;

            ApplyFriedsImg = DXManager.InitObject<DXImageControl>();
            ApplyFriedsImg.LibraryFile = Library.LibraryFile.GameInter;
            ApplyFriedsImg.Index = 212;
            ApplyFriedsImg.Location = new Vector2Int(256, 75);
            ApplyFriedsImg.Parent = this;
            ApplyFriedsImg.Visible = false;
            // One click opens the friends window on its apply-friends tab and hides this icon
            // until something shows it again.
            ApplyFriedsImg.MouseClick += (o, e) => {
                GameScene.Game.FriendsBox.Visible = true;
                GameScene.Game.FriendsBox.FriendTabControl.SelectedTab = Client.Scenes.GameScene.Game.FriendsBox.ApplyFriendsTab;
                ApplyFriedsImg.Visible = false;
            };
        }
        /// <summary>
        /// Decides between the store prompt and a teleport. The label text, not the inventory,
        /// decides whether the prompt appears, so the label must be kept in step with the
        /// inventory.
        /// </summary>
        void XFShoesButton_MouseClick(object sender, PointerEventData e)
        {
            if (XFShoesButton.Label.Text == $"x0")
            {
                DXMessageBox box = DXManager.InitObject<DXMessageBox>();
                box.message = string.Format("小飞鞋不足是否前往购买");
                box.caption = string.Format("提示");
                box.buttons = DXMessageBoxButtons.YesNo;
                // Only Yes gets a handler here; it opens the marketplace with the store and
                // bullion-store tabs shown, the search and consign tabs hidden, and the
                // bullion-store tab selected.
                box.YesButton.MouseClick += (o1, e1) =>
                {
                    GameScene.Game.MarketPlaceBox.Visible = true;
                    GameScene.Game.MarketPlaceBox.StoreTab.TabButton.Visible = true;
                    GameScene.Game.MarketPlaceBox.StoreTab.TabButton.Location = new Vector2Int(120, 0);
                    GameScene.Game.MarketPlaceBox.BullionStoreTab.TabButton.Visible = true;
                    GameScene.Game.MarketPlaceBox.SearchTab.TabButton.Visible = false;
                    GameScene.Game.MarketPlaceBox.ConsignTab.TabButton.Visible = false;
                    GameScene.Game.MarketPlaceBox.TabControl.SelectedTab = GameScene.Game.MarketPlaceBox.BullionStoreTab;
                    GameScene.Game.MarketPlaceBox.TitleLabel.Text = "商城";
                };
            }
            else
            {
                // All totals are reset on each click, because they are rebuilt from the whole
                // inventory grid below.
                int index = -1;
                BigFly = 0;
                smallFly = 0;
                Count = 0;
                Fly = 0;
                midFly = 0;
                ExtraFly = 0;
                // One pass over every inventory cell adds up each shoe kind by exact item name.
                // index ends on the last slot of the highest-ranked kind found: small over mid
                // over big over special. Example: mid ×5 in slot 3, big ×2 in slot 7 and special
                // ×1 in slot 9 give index 3, because midFly is already non-zero when the big and
                // special cells are reached.
                for (int i = 0; i < GameScene.Game.InventoryBox.Grid.Grid.Length; i++)
                {
                    if (GameScene.Game.InventoryBox.Grid.Grid[i].Item != null)
                    {
                        if (GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info.ItemName == "小飞鞋")
                        {
                            // The plain kind never sets index; FlyShoes ignores the slot when
                            // IsFly is true.
                            Fly += GameScene.Game.InventoryBox.Grid.Grid[i].Item.Count;
                            continue;
                        }
                        if (GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info.ItemName == "小飞鞋（大）")
                        {
                            BigFly += GameScene.Game.InventoryBox.Grid.Grid[i].Item.Count;
                            // A big stack takes the slot only if no small or mid has been seen
                            // yet. A mid or small found later in the scan still overrides it.
                            if (smallFly == 0 && midFly == 0) index = GameScene.Game.InventoryBox.Grid.Grid[i].Slot;
                            continue;
                        }
                        if (GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info.ItemName == "小飞鞋（小）")
                        {
                            smallFly += GameScene.Game.InventoryBox.Grid.Grid[i].Item.Count;
                            // Small shoes have the highest rank, so every small stack overrides
                            // index, and the last one found wins.
                            index = GameScene.Game.InventoryBox.Grid.Grid[i].Slot;
                            continue;
                        }
                        if (GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info.ItemName == "小飞鞋（中）")
                        {
                            midFly += GameScene.Game.InventoryBox.Grid.Grid[i].Item.Count;
                            if (smallFly == 0) index = GameScene.Game.InventoryBox.Grid.Grid[i].Slot;
                            continue;
                        }
                        if (GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info.ItemName == "小飞鞋（特）")
                        {
                            ExtraFly += GameScene.Game.InventoryBox.Grid.Grid[i].Item.Count;
                            // The special kind takes the slot only if no small, mid or big has
                            // been counted so far.
                            if (smallFly == 0 && midFly == 0 && BigFly == 0) index = GameScene.Game.InventoryBox.Grid.Grid[i].Slot;
                            continue;
                        }
                    }
                }


                // The order of these branches matches the slot ranking above, so the slot sent
                // always belongs to the kind whose total goes into Count. If every total is zero,
                // nothing is sent and auto-path stays as it was.
                if (Fly != 0)
                {
                    FlyShoes(true, index);
                }
                else if (smallFly != 0 && Fly == 0)
                {
                    Count = smallFly;
                    FlyShoes(false, index);
                }
                else if (midFly != 0 && Fly == 0)
                {
                    Count = midFly;
                    FlyShoes(false, index);
                }
                else if (BigFly != 0 && Fly == 0)
                {
                    Count = BigFly;
                    FlyShoes(false, index);
                }
                else if (ExtraFly != 0 && Fly == 0)
                {
                    Count = ExtraFly;
                    FlyShoes(false, index);
                }


            }
        }
        /// <summary>
        /// Both branches pick the destination the same way: the last entry of the quest route, of
        /// CrossMapLocation or of CurrentPath. IsFly true sends IsBigFly false and no item link.
        /// IsFly false sends IsBigFly true and a LinkInfo that points at the given inventory slot
        /// with Count 0. Each location passes through Helpers.instance.PointTurn before it is sent.
        /// </summary>
        public void FlyShoes(bool IsFly, int slot)
        {
            //飞鞋传送
            if (IsFly == true)
            {
                // An XFShoesType value not listed here sends nothing, but auto-path is still
                // turned off at the end.
                switch (XFShoesType)
                {
                    case XFShoesType.Task:
                        {
                            Library.SystemModels.MapRoute mapRoute = Client.Scenes.GameScene.Game.MapControl.quest.MapRouteList.LastOrDefault();
                            CEnvir.Enqueue(new Library.Network.ClientPackets.FlyingTeleport { Location = Helpers.instance.PointTurn(new Vector2Int(mapRoute.X, mapRoute.Y)), FileName = mapRoute.Mapid, IsBigFly = false });
                            break;
                        }
                    case XFShoesType.CrossMap:
                        {
                            // Vector2Int is a struct, so an empty CrossMapLocation gives (0,0)
                            // here rather than null.
                            Vector2Int vector = Client.Scenes.GameScene.Game.MapControl.CrossMapLocation.LastOrDefault();
                            CEnvir.Enqueue(new Library.Network.ClientPackets.FlyingTeleport { Location = Helpers.instance.PointTurn(new Vector2Int(vector.x, vector.y)), FileName = FileName, IsBigFly = false });
                            break;
                        }
                    case XFShoesType.NotCrossMap:
                    case XFShoesType.AutoAttack:
                        {
                            Client.Models.Node node = Client.Scenes.GameScene.Game.MapControl.CurrentPath.LastOrDefault();
                            CEnvir.Enqueue(new Library.Network.ClientPackets.FlyingTeleport { Location = Helpers.instance.PointTurn(new Vector2Int(node.Location.x, node.Location.y)), FileName = node.Map.MapInfo.FileName, IsBigFly = false });
                            break;
                        }
                }
            }
            else
            {
                switch (XFShoesType)
                {
                    case XFShoesType.Task:
                        {
                            Library.SystemModels.MapRoute mapRoute = Client.Scenes.GameScene.Game.MapControl.quest.MapRouteList.LastOrDefault();
                            // Same destination as the IsFly branch, plus the inventory slot chosen
                            // in XFShoesButton_MouseClick, so the packet names which stack the
                            // teleport refers to.
                            CEnvir.Enqueue(new Library.Network.ClientPackets.FlyingTeleport { Location = Helpers.instance.PointTurn(new Vector2Int(mapRoute.X, mapRoute.Y)), FileName = mapRoute.Mapid, IsBigFly = true, LinkInfo = new Library.CellLinkInfo { GridType = Library.GridType.Inventory, Slot = slot, Count = 0 } });
                            break;
                        }
                    case XFShoesType.CrossMap:
                        {
                            Vector2Int vector = Client.Scenes.GameScene.Game.MapControl.CrossMapLocation.LastOrDefault();
                            CEnvir.Enqueue(new Library.Network.ClientPackets.FlyingTeleport { Location = Helpers.instance.PointTurn(new Vector2Int(vector.x, vector.y)), FileName = FileName, IsBigFly = true, LinkInfo = new Library.CellLinkInfo { GridType = Library.GridType.Inventory, Slot = slot, Count = 0 } });
                            break;
                        }
                    case XFShoesType.NotCrossMap:
                    case XFShoesType.AutoAttack:
                        {
                            Models.Node node = Client.Scenes.GameScene.Game.MapControl.CurrentPath.LastOrDefault();
                            CEnvir.Enqueue(new Library.Network.ClientPackets.FlyingTeleport { Location = Helpers.instance.PointTurn(new Vector2Int(node.Location.x, node.Location.y)), FileName = node.Map.MapInfo.FileName, IsBigFly = true, LinkInfo = new Library.CellLinkInfo { GridType = Library.GridType.Inventory, Slot = slot, Count = 0 } });
                            break;
                        }
                }
            }


            // Runs after whichever packet was queued, so auto-pathing stops once a teleport has
            // been requested.
            GameScene.Game.MapControl.AutoPath = false;
        }
        /// <summary>
        /// Unity calls Start once, after Awake and before the first frame update, so edge clearing
        /// happens after the controls exist.
        /// </summary>
        void Start()
        {
            ClearDrawEdges();
        }

        /// <summary>
        /// Must be run with StartCoroutine. It waits two seconds, then hides the notice, and the
        /// loop ends on the next check because Visible is now false. If the label is already hidden
        /// when started, it ends at once without waiting.
        /// </summary>
        public IEnumerator CreateSafeZone()
        {
            while (SafeZoneLabel.Visible)
            {
                yield return new WaitForSeconds(2f);
                SafeZoneLabel.Visible = false;
            }
        }
        /// <summary>
        /// Same two-second auto-hide as CreateSafeZone, applied to the leave-safe-zone notice.
        /// </summary>
        public IEnumerator CreateAdventureZone()
        {
            while (AdventureZoneLabel.Visible)
            {
                yield return new WaitForSeconds(2f);
                AdventureZoneLabel.Visible = false;
            }
        }

        /// <summary>
        /// Base disposal runs first. Each child is then disposed only if it is not already
        /// disposed, and its field is set to null, so a repeated call skips it through the null
        /// checks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing == true)
            {
                if (BullionImg != null)
                {
                    if (BullionImg.IsDisposed == false) BullionImg.Dispose();
                    BullionImg = null;
                }
                if (BullionLabel != null)
                {
                    if (BullionLabel.IsDisposed == false) BullionLabel.Dispose();
                    BullionLabel = null;
                }
                if (GoldImg != null)
                {
                    if (GoldImg.IsDisposed == false) GoldImg.Dispose();
                    GoldImg = null;
                }
                if (GoldLabel != null)
                {
                    if (GoldLabel.IsDisposed == false) GoldLabel.Dispose();
                    GoldLabel = null;
                }
                if (AttackLockLabel != null)
                {
                    if (AttackLockLabel.IsDisposed == false) AttackLockLabel.Dispose();
                    AttackLockLabel = null;
                }
                if (SafeZoneLabel != null)
                {
                    if (SafeZoneLabel.IsDisposed == false) SafeZoneLabel.Dispose();
                    SafeZoneLabel = null;
                }
                if (AdventureZoneLabel != null)
                {
                    if (AdventureZoneLabel.IsDisposed == false) AdventureZoneLabel.Dispose();
                    AdventureZoneLabel = null;
                }
                if (AutoPathLabel != null)
                {
                    if (AutoPathLabel.IsDisposed == false) AutoPathLabel.Dispose();
                    AutoPathLabel = null;
                }
                if (XFShoesButton != null)
                {
                    if (XFShoesButton.IsDisposed == false) XFShoesButton.Dispose();
                    XFShoesButton = null;
                }
                if (ApplyFriedsImg != null)
                {
                    if (ApplyFriedsImg.IsDisposed == false) ApplyFriedsImg.Dispose();
                    ApplyFriedsImg = null;
                }
            }
        }
    }
}
