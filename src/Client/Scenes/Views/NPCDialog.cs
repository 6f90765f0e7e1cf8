/*
 * Shows an NPC conversation. Response(NPCResponse) rebuilds the NPC's goods, opens the one
 * matching trade or crafting side panel and passes the script to TxtScript, which also steps the
 * tutorial guide. ProcessTextSay wraps each script line to 365 pixels, cuts it into colour codes,
 * plain text and <Text/ID> links, and places one DXLabel per piece inside the clipped TextPanel.
 * Those labels are kept in Buttons and grouped into rows in tempLableDic, which UpdateLocations
 * restacks on every scroll change. Link clicks go through Obtain for local windows, then to the
 * server as NPCButton packets; hiding the window hides the side panels, and a visibility change
 * during an open conversation sends NPCClose.
 */
using Client.Controls;
using Client.Envir;
using Client.UserModels;
using Library;
using Library.SystemModels;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Text = System.Text;
using Color = UnityEngine.Color;

namespace Client.Scenes.Views
{
    public sealed class NPCDialog : DXWindow
    {
        #region Properties

        public static Regex R = new Regex(@"\[(?<Text>.*?):(?<ID>.+?)\]", RegexOptions.Compiled);
        public static Regex RS = new Regex(@"\<(?<Text>.*?)/(?<ID>.+?)\>", RegexOptions.Compiled);

        /// <summary>
        /// Set only by OriginalScript; ProcessText does nothing while it is null.
        /// </summary>
        public Library.SystemModels.NPCPage333 Page;

        /// <summary>
        /// NPC record found in Globals.NPCInfoList by the latest Response. Its Goods list is
        /// rebuilt from packet data and later searched by the ShopOneItemList response.
        /// </summary>
        public Library.SystemModels.NPCInfo NPCInfo;
        public DXLabel PageText;
        /// <summary>
        /// True from the end of Response(NPCResponse) until the next visibility change, which
        /// clears it, resets GameScene.Game.NPCID and sends NPCClose once.
        /// </summary>
        public bool Opened;
        public DXVScrollBar ScrollBar;
        public DXControl TextPanel;
        public List<ClientUserItem> Goods = new List<ClientUserItem>();

        /// <summary>
        /// Every label ProcessTextSay creates goes in here, plain text as well as links. The list
        /// is disposed and cleared at the start of each new page, and it is the source for the row
        /// grouping in tempLableDic.
        /// </summary>
        public List<DXLabel> Buttons = new List<DXLabel>();

        /// <summary>
        /// Maps a row number to the labels that share one y position. Keys run from 0 to Count-1
        /// without gaps because ProcessTextSay hands them out with a counter, and both
        /// UpdateLocations and Dispose depend on that when they index by loop variable.
        /// </summary>
        private Dictionary<int, List<DXLabel>> tempLableDic = new Dictionary<int, List<DXLabel>>();
        /// <summary>
        /// Script text after joining, newline conversion and space substitution, as passed to
        /// ProcessTextSay.
        /// </summary>
        private string sayss;
        /// <summary>
        /// Last NPCResponse given to TxtScript. The click handlers reach the same object through
        /// ProcessTextSay's npc parameter to read ObjectID.
        /// </summary>
        private NPCResponse npcs;
        /// <summary>
        /// Vertical gap in pixels added under each row, both when ProcessTextSay first stacks lines
        /// and when UpdateLocations restacks them.
        /// </summary>
        private int LineSpacing = 12;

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

        #region Color
        /// <summary>
        /// The twenty colour codes recognised in script text. ProcessTextSay masks each one with
        /// asterisks before measuring widths and passes the whole array to string.Split to cut
        /// lines at codes; GetColor maps each code to a colour.
        /// </summary>
        private string[] colorList = new string[] { "{FCOLOR/1}", "{FCOLOR/2}", "{FCOLOR/3}", "{FCOLOR/4}", "{FCOLOR/5}", "{FCOLOR/6}", "{FCOLOR/7}", "{FCOLOR/8}", "{FCOLOR/9}", "{FCOLOR/10}", "{FCOLOR/11}", "{FCOLOR/12}", "{FCOLOR/13}", "{FCOLOR/14}", "{FCOLOR/15}", "{FCOLOR/16}", "{FCOLOR/17}", "{FCOLOR/18}", "{FCOLOR/19}", "{FCOLOR/20}" };
        /// <summary>
        /// Colour for the next plain text label. A colour code changes it, and it is not reset
        /// between lines, so a code stays in force on later lines until another code appears. A new
        /// page resets it to the FCOLOR/20 colour, which equals this starting value.
        /// </summary>
        private Color nextColor = new Color(198 / 255F, 166 / 255F, 99 / 255F);
        #endregion
        #endregion

        /// <summary>
        /// Builds the fixed 420x355 window: a frame with a blank title and a short footer, the
        /// PageText label, the clipping TextPanel that holds the script labels, and a 14-pixel
        /// scroll bar on the panel's right edge.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            gameObject.name = "NPCDialog";

            HasTitle = true;
            TitleLabel.Text = string.Empty;

            HasFooter = true;
            HasShortFooter = true;

            Movable = false;
            // Movable is off and the client size is set once here; later layout follows
            // OnClientAreaChanged.
            SetClientSize(new Vector2Int(420, 355));
            CanChangeCloseBtnPos = true;

            // The close button sits 8 pixels in from the bottom-right corner of DisplayArea, and
            // OnClientAreaChanged recomputes the same spot. Clicking it only sends the @EXIT key
            // and does not hide the window here.
            CloseButton.Location = new Vector2Int(DisplayArea.Right - CloseButton.Size.x - 8, DisplayArea.Bottom - CloseButton.Size.y - 8);
            CloseButton.MouseClick += (o, e) =>
            {
                CEnvir.Enqueue(new NPCButton { Key = "@EXIT" });
            };

            // PageText is inset 10 pixels. TxtScript fills it with link-stripped text and then
            // hides it, so what the player sees comes from the TextPanel labels.
            PageText = DXManager.InitObject<DXLabel>();
            PageText.AutoSize = false;
            PageText.Outline = false;
            PageText.Parent = this;
            PageText.Location = new Vector2Int(ClientArea.X + 10, ClientArea.Y + 10);
            PageText.Size = new Vector2Int(ClientArea.Width - 10, ClientArea.Height - 10);

            // TextPanel starts 5 pixels above the client area and is 25 pixels taller. It serves
            // only as the parent for the generated labels, and IsControl and enabled are turned
            // off on it.
            TextPanel = DXManager.InitObject<DXControl>();
            TextPanel.Parent = this;
            TextPanel.PassThrough = true;
            TextPanel.Location = new Vector2Int(ClientArea.X, ClientArea.Y - 5);
            TextPanel.Size = new Vector2Int(ClientArea.Width, ClientArea.Height + 25);

            // RectMask2D clips child graphics to the panel's rectangle, so rows pushed outside it
            // by scrolling are not drawn.
            TextPanel.gameObject.AddComponent<RectMask2D>();

            TextPanel.IsControl = false;
            TextPanel.enabled = false;
            TextPanel.gameObject.name = "TextPanel";

            ScrollBar = DXManager.InitObject<DXVScrollBar>();
            ScrollBar.Parent = this;

            // The bar matches the panel height minus one pixel and lines up with the panel's top;
            // UpdateScrollBar sets the same size again for every page.
            ScrollBar.Size = new Vector2Int(14, TextPanel.Size.y - 1);
            ScrollBar.Location = new Vector2Int(ClientArea.Right - ScrollBar.Size.x, ClientArea.Y - 5);

            // Any change of scroll value restacks the label rows at the new offset.
            ScrollBar.ValueChanged += (o, e) =>
            {
                UpdateLocations();
            };
            // Wheel and drag on the window body scroll the text. Each generated label is wired to
            // the same two handlers as well.
            MouseWheel += ScrollBar.DoMouseWheel;
            MouseDrag += ScrollBar.DoMouseDrag;
        }

        #region Methods

        /// <summary>
        /// Moving the transform to the end of its parent's children makes Unity draw it last, so
        /// the window appears above its sibling windows.
        /// </summary>
        public override void OnMouseDown(PointerEventData e)
        {
            base.OnMouseDown(e);
            this.transform.SetAsLastSibling();
        }

        /// <summary>
        /// After the base update, repositions PageText, TextPanel and the close button for the new
        /// client area. It is skipped while a resize is in progress, and also before Awake has
        /// created PageText.
        /// </summary>
        public override void OnClientAreaChanged(Rectangle oValue, Rectangle nValue)
        {
            base.OnClientAreaChanged(oValue, nValue);

            if (PageText == null || IsResizing) return;

            PageText.Location = new Vector2Int(ClientArea.X + 10, ClientArea.Y + 10);
            PageText.Size = new Vector2Int(ClientArea.Width - 10, ClientArea.Height - 10);


            TextPanel.Location = new Vector2Int(ClientArea.X, ClientArea.Y - 5);
            TextPanel.Size = new Vector2Int(ClientArea.Width, ClientArea.Height + 25);

            CloseButton.Location = new Vector2Int(DisplayArea.Right - CloseButton.Size.x - 8, DisplayArea.Bottom - CloseButton.Size.y - 8);

            // ProcessText returns at once unless a bracket-format Page is set.
            ProcessText();
        }
        /// <summary>
        /// Runs when resizing starts or stops, before the base handler. PageText keeps its 10-pixel
        /// inset but shrinks by 20, not by the 10 used in Awake and OnClientAreaChanged.
        /// </summary>
        public override void OnIsResizingChanged(bool oValue, bool nValue)
        {
            PageText.Location = new Vector2Int(ClientArea.X + 10, ClientArea.Y + 10);
            PageText.Size = new Vector2Int(ClientArea.Width - 20, ClientArea.Height - 20);

            ProcessText();

            base.OnIsResizingChanged(oValue, nValue);
        }
        /// <summary>
        /// On any visibility change this does three things. When the window is hidden it hides each
        /// NPC side panel that exists. If a conversation was open it tells the server once that it
        /// ended. It also arranges the character and storage boxes around the dialog.
        /// </summary>
        public override void OnIsVisibleChanged(bool oValue, bool nValue)
        {
            base.OnIsVisibleChanged(oValue, nValue);

            // Each side panel is checked for null here, unlike in Response, which assumes they all
            // exist.
            if (GameScene.Game.NPCGoodsBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCGoodsBox.Visible = false;
            }

            if (GameScene.Game.NPCSellBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCSellBox.Visible = false;
            }

            if (GameScene.Game.NPCRepairBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCRepairBox.Visible = false;
            }
            if (GameScene.Game.NPCRefinementStoneBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCRefinementStoneBox.Visible = false;
            }
            if (GameScene.Game.NPCRefineBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCRefineBox.Visible = false;
            }

            if (GameScene.Game.NPCRefineRetrieveBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCRefineRetrieveBox.Visible = false;
            }

            if (GameScene.Game.NPCAdoptCompanionBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCAdoptCompanionBox.Visible = false;
            }

            if (GameScene.Game.NPCCompanionStorageBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCCompanionStorageBox.Visible = false;
            }

            if (GameScene.Game.NPCWeddingRingBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCWeddingRingBox.Visible = false;
            }

            if (GameScene.Game.NPCMasterRefineBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCMasterRefineBox.Visible = false;
            }
            if (GameScene.Game.NPCItemFragmentBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCItemFragmentBox.Visible = false;
            }

            if (GameScene.Game.NPCAccessoryUpgradeBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCAccessoryUpgradeBox.Visible = false;
            }

            if (GameScene.Game.NPCAccessoryLevelBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCAccessoryLevelBox.Visible = false;
            }

            if (GameScene.Game.NPCAccessoryResetBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCAccessoryResetBox.Visible = false;
            }

            if (GameScene.Game.NPCWeaponCraftBox != null)
            {
                if (!IsVisible) GameScene.Game.NPCWeaponCraftBox.Visible = false;
            }

            // Runs for both showing and hiding whenever Opened is true. Opened is cleared here, so
            // NPCClose goes out only once per opened conversation.
            if (Opened)
            {
                GameScene.Game.NPCID = 0;
                Opened = false;
                CEnvir.Enqueue(new NPCClose());

            }
            if (IsVisible)
            {
                if (GameScene.Game.honourListDialog != null)
                {
                    GameScene.Game.honourListDialog.Visible = false;
                }

                if (GameScene.Game.RedEnvelopesBox != null)
                {
                    GameScene.Game.RedEnvelopesBox.Visible = false;
                }
                // On show, a character box whose x lies left of the dialog's width is moved to the
                // origin. The storage box is flagged and placed at x = Size.x, against the
                // dialog's right edge.
                if (GameScene.Game.CharacterBox.Location.x < Size.x)
                {
                    GameScene.Game.CharacterBox.Location = new Vector2Int(0, 0);
                }

                GameScene.Game.StorageBox.IsLocation = true;
                GameScene.Game.StorageBox.Location = new Vector2Int(Size.x, 0);
            }
            else
            {
                // On hide, a character box at exactly x = Size.x is treated as positioned by the
                // dialog, and both boxes are restored from their saved settings. Any other
                // position is left alone.
                if (GameScene.Game.CharacterBox.Location.x == Size.x)//背包首次是在内置位置
                {
                    GameScene.Game.CharacterBox.ApplySettings();
                    GameScene.Game.StorageBox.ApplySettings();
                }
            }
        }

        #region NPC格子跟随
        /// <summary>
        /// Restacks the rows in tempLableDic from the scroll offset. Rows start at
        /// -ScrollBar.Value, each moves y down by its tallest label plus LineSpacing, and x
        /// positions are kept. Example: Value 30 with rows 20 and 24 pixels tall puts row 0 at y
        /// -30 and row 1 at -30 + 20 + 12 = 2. Every row is created holding one label, so Max
        /// always has a value.
        /// </summary>
        public void UpdateLocations()
        {
            #region loop
            int y = -ScrollBar.Value;
            List<int> tempHeights = new List<int>();
            for (int i = 0; i < this.tempLableDic.Keys.Count; i++)
            {
                tempHeights.Clear();
                for (int j = 0; j < this.tempLableDic[i].Count; j++)
                {
                    this.tempLableDic[i][j].Location = new Vector2Int(this.tempLableDic[i][j].Location.x, y);
                    tempHeights.Add(this.tempLableDic[i][j].Size.y);
                }
                y += tempHeights.Max() + LineSpacing;
            }
            #endregion
        }
        /// <summary>
        /// Prepares the bar for a new page. Its length and visible span equal the panel height, and
        /// the maximum is the content height passed as MaxValue. The value goes back to 0 so the
        /// page starts at the top.
        /// </summary>
        public void UpdateScrollBar(int height, int MaxValue)
        {
            #region loop
            ScrollBar.Size = new Vector2Int(14, TextPanel.Size.y - 1);
            ScrollBar.VisibleSize = TextPanel.Size.y;
            ScrollBar.MaxValue = MaxValue;
            ScrollBar.Value = 0;
            #endregion
        }
        #endregion

        /// <summary>
        /// Attaches one shop item list to its good. Each item's Info is resolved from its
        /// InfoIndex. If any InfoIndex is unknown the method returns at once: earlier items keep
        /// their updates, but no good and no commodity box is refreshed. Only the first good whose
        /// Index equals SelectIndex receives the list.
        /// </summary>
        public void Response(ShopOneItemList info)
        {
            foreach (ClientUserItem item in info.clientUserItems)
            {
                var realItem = Globals.GetItemInfo(item.InfoIndex);

                if (realItem == null)
                {
                    return;
                }

                item.Info = realItem;
                // Both timestamps are absolute: the current time plus the item's own cooldown.
                item.NextSpecialRepair = Library.Time.Now + item.SpecialRepairCoolDown;
                item.NextReset = Library.Time.Now + item.ResetCoolDown;
            }

            for (int i = 0; i < NPCInfo.Goods.Count; i++)
            {
                if (NPCInfo.Goods[i].Index == info.SelectIndex)
                {
                    NPCInfo.Goods[i].clientUserItems = info.clientUserItems;
                    GameScene.Game.NPCCommodityBox.UpdateCommoditys(NPCInfo.Goods[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the NPC's goods from an item class list. The NPC index must exist in
        /// NPCInfoList, because the result is used without a null check. When itemClasses is null,
        /// the existing Goods are kept. A good's Item is null when its InfoIndex has no matching
        /// ItemInfo.
        /// </summary>
        public void Response(ShopAllItemClass info)
        {
            NPCInfo = Globals.NPCInfoList.FirstOrDefault(x => x.Index == info.NpcIndex);
            if (info.itemClasses != null)
            {
                NPCInfo.Goods = new List<NPCGood>();
                foreach (var item in info.itemClasses)
                {
                    NPCGood good = new NPCGood();
                    good.NPC = NPCInfo;
                    good.Index = item.Index;
                    good.Item = Globals.ItemInfoList.FirstOrDefault(x => x.Index == item.InfoIndex);
                    good.Rate = item.Rate;
                    NPCInfo.Goods.Add(good);
                }
            }
        }

        /// <summary>
        /// Handles a server NPC page. It rebuilds goods from IndexList, records the NPC object id,
        /// shows the box and lays out the script. It then hides every side panel and shows only the
        /// one that info.Type names.
        /// </summary>
        public void Response(NPCResponse info)
        {
            NPCInfo = Globals.NPCInfoList.FirstOrDefault(x => x.Index == info.NpcIndex);
            // A non-null but empty IndexList clears the goods, while a null one keeps the previous
            // list. Each index serves both as the good's Index and as the ItemInfo index looked
            // up.
            if (info.IndexList != null)
            {
                NPCInfo.Goods = new List<NPCGood>();
                if (info.IndexList?.Count > 0)
                {
                    foreach (var Index in info.IndexList)
                    {
                        NPCGood good = new NPCGood();
                        good.NPC = NPCInfo;
                        good.Index = Index;
                        good.Item = Globals.ItemInfoList.FirstOrDefault(x => x.Index == Index);
                        NPCInfo.Goods.Add(good);
                    }
                }
            }
            GameScene.Game.NPCID = info.ObjectID;
            GameScene.Game.NPCBox.Visible = true;

            #region new
            // A page with no say lines leaves the previous page's labels in place.
            if (info.say != null)
            {
                TxtScript(info);
            }
            #endregion 

            // Set after the text is laid out; the next visibility change reads it to send
            // NPCClose.
            Opened = true;

            // All side panels are hidden first, so at most one service panel stays open, or two
            // for CompanionStorage. None of them are null-checked here.
            GameScene.Game.NPCGoodsBox.Visible = false;
            GameScene.Game.NPCSellBox.Visible = false;
            GameScene.Game.NPCRepairBox.Visible = false;
            GameScene.Game.NPCRefineBox.Visible = false;
            GameScene.Game.NPCRefinementStoneBox.Visible = false;
            GameScene.Game.NPCRefineRetrieveBox.Visible = false;
            GameScene.Game.NPCAdoptCompanionBox.Visible = false;
            GameScene.Game.NPCCompanionStorageBox.Visible = false;
            GameScene.Game.NPCWeddingRingBox.Visible = false;
            GameScene.Game.NPCItemFragmentBox.Visible = false;
            GameScene.Game.NPCAccessoryUpgradeBox.Visible = false;
            GameScene.Game.NPCAccessoryLevelBox.Visible = false;
            GameScene.Game.NPCMasterRefineBox.Visible = false;
            GameScene.Game.NPCAccessoryResetBox.Visible = false;
            GameScene.Game.NPCWeaponCraftBox.Visible = false;


            #region Commodity
            // Each service panel opens at x = Size.x, directly to the right of this dialog.
            switch (info.Type)
            {
                case NPCDialogType.Buy:
                    // Buy mode hands the goods list just rebuilt above to the goods box.
                    GameScene.Game.NPCGoodsBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCGoodsBox.Visible = true;
                    GameScene.Game.NPCGoodsBox.NewGoods(NPCInfo.Goods);
                    break;
                case NPCDialogType.Sell:
                    GameScene.Game.NPCSellBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCSellBox.Visible = true;
                    // Sell mode also hides the inventory's refresh button.
                    GameScene.Game.InventoryBox.RefreshBtn.Visible = false;
                    break;
                case NPCDialogType.Repair:
                    GameScene.Game.NPCRepairBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCRepairBox.Visible = true;
                    break;
                case NPCDialogType.RefinementStone:
                    GameScene.Game.NPCRefinementStoneBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCRefinementStoneBox.Visible = true;
                    break;
                case NPCDialogType.Refine:
                    GameScene.Game.NPCRefineBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCRefineBox.Visible = true;
                    break;
                case NPCDialogType.MasterRefine:
                    GameScene.Game.NPCMasterRefineBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCMasterRefineBox.Visible = true;
                    break;
                case NPCDialogType.RefineRetrieve:
                    GameScene.Game.NPCRefineRetrieveBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCRefineRetrieveBox.Visible = true;
                    // The retrieve panel reloads its list each time it opens.
                    GameScene.Game.NPCRefineRetrieveBox.RefreshList();
                    break;
                // CompanionStorage opens two panels side by side: storage at the dialog's edge,
                // and the adoption panel just past the storage panel's width.
                case NPCDialogType.CompanionStorage:
                    GameScene.Game.NPCCompanionStorageBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCCompanionStorageBox.Visible = true;
                    GameScene.Game.NPCAdoptCompanionBox.Location = new Vector2Int(Size.x + GameScene.Game.NPCCompanionStorageBox.Size.x, 0);
                    GameScene.Game.NPCAdoptCompanionBox.Visible = true;
                    break;
                case NPCDialogType.WeddingRing:
                    GameScene.Game.NPCWeddingRingBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCWeddingRingBox.Visible = true;
                    break;
                case NPCDialogType.ItemFragment:
                    GameScene.Game.NPCItemFragmentBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCItemFragmentBox.Visible = true;
                    break;
                case NPCDialogType.AccessoryUpgrade:
                    GameScene.Game.NPCAccessoryUpgradeBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCAccessoryUpgradeBox.Visible = true;
                    break;
                case NPCDialogType.AccessoryLevel:
                    GameScene.Game.NPCAccessoryLevelBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCAccessoryLevelBox.Visible = true;
                    break;
                case NPCDialogType.AccessoryReset:
                    GameScene.Game.NPCAccessoryResetBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCAccessoryResetBox.Visible = true;
                    break;
                case NPCDialogType.WeaponCraft:
                    GameScene.Game.NPCWeaponCraftBox.Location = new Vector2Int(Size.x, 0);
                    GameScene.Game.NPCWeaponCraftBox.Visible = true;
                    break;
                default:
                    break;
            }
            #endregion
        }

        #region NPC界面文本排，字体位置
        /// <summary>
        /// Turns the say lines into display text and starts layout. Backslashes in the joined text
        /// become newlines. Ordinary spaces then become non-breaking spaces (U+00A0), and after
        /// that each '¿' becomes an ordinary space.
        /// </summary>
        private void TxtScript(NPCResponse info)
        {
            sayss = null;
            npcs = null;
            npcs = info;
            #region loop
            foreach (String s in info.say)
            {
                sayss += s;

            }
            #endregion
            this.sayss = String.Join("", info.say).Replace(@"\", "\n");
            this.sayss = this.sayss.Replace(@"\", "\n");
            
            // PageText gets the text with each <Text/ID> reduced to its Text, but it is hidden
            // before this method ends. The space conversions below happen after this assignment,
            // so only the string passed to ProcessTextSay carries them.
            PageText.Text = RS.Replace(sayss, "${Text}");
            this.sayss = this.sayss.Replace(" ", "\u00A0");
            this.sayss = this.sayss.Replace("¿", " ");
            #region new old
            // While the tutorial guide runs, set link tags in the page advance it. Each of the
            // first three sets the guide index to the start step's NextId and reports that index
            // to the server; the fourth sets the same local index but reports the fixed value 15.
            // The checks are independent, so a page holding several matching tags triggers each of
            // them.
            if (GameScene.Game.GuideBox.IsGuide)
            {
                GameScene.Game.GuideBox.IsSillMonster = false;
                if (sayss.Contains("<听/@StartLevel1Quest_1>"))
                {
                    GameScene.Game.GuideBox.Index = GameScene.Game.GuideBox.StartGuide.data.NextId;
                    CEnvir.Enqueue(new sendGuideToServer { GuideIndex = GameScene.Game.GuideBox.Index });
                }
                if (sayss.Contains("<听下一个说明/@StartLevel1Quest_2>"))
                {
                    GameScene.Game.GuideBox.Index = GameScene.Game.GuideBox.StartGuide.data.NextId;
                    CEnvir.Enqueue(new sendGuideToServer { GuideIndex = GameScene.Game.GuideBox.Index });
                }
                if (sayss.Contains("<进入/@StartLevel1Quest_3>"))
                {
                    GameScene.Game.GuideBox.Index = GameScene.Game.GuideBox.StartGuide.data.NextId;
                    CEnvir.Enqueue(new sendGuideToServer { GuideIndex = GameScene.Game.GuideBox.Index });
                }
                if (sayss.Contains("<看/@StartLevel1Quest_4>"))
                {
                    GameScene.Game.GuideBox.Index = GameScene.Game.GuideBox.StartGuide.data.NextId;
                    CEnvir.Enqueue(new sendGuideToServer { GuideIndex = 15 });
                }
                // Any occurrence of EXIT anywhere in the page text ends the guide: it reports 17,
                // clears IsGuide, moves the start guide's target back and hides the guide box.
                if (sayss.Contains("EXIT"))
                {
                    CEnvir.Enqueue(new sendGuideToServer { GuideIndex = 17 });
                    GameScene.Game.GuideBox.IsGuide = false;
                    // Position is split at its last '/', so "A/B/C" gives parent path "A/B" and
                    // child name "C", which is looked up under StartGuide's transform. Position
                    // must contain a '/', because Substring(0, -1) throws otherwise.
                    string path = GameScene.Game.GuideBox.StartGuide.data.Position.Substring(0, GameScene.Game.GuideBox.StartGuide.data.Position.LastIndexOf('/'));
                    int num = GameScene.Game.GuideBox.StartGuide.data.Position.LastIndexOf('/');
                    Transform self = GameScene.Game.GuideBox.StartGuide.transform.Find(GameScene.Game.GuideBox.StartGuide.data.Position.Substring(num + 1, GameScene.Game.GuideBox.StartGuide.data.Position.Length - num - 1));
                    GameScene.Game.GuideBox.StartGuide.ReductionParent(self, path);
                    GameScene.Game.GuideBox.Visible = false;
                }
            }
            #endregion
            PageText.Visible = false;
            ProcessTextSay(sayss, npcs);
        }


        /// <summary>
        /// Page path for the bracket [Text:ID] format. It shows Page.Say with links reduced to
        /// their text. When the measured text is taller than the client area it raises the client
        /// height to fit, but it never changes the width.
        /// </summary>
        private void OriginalScript(NPCResponse info)
        {
            if (info.Page == null) return;

            Page = info.Page;
            PageText.Text = R.Replace(Page.Say, "${Text}");

            int height = Client.Controls.DXLabel.GetHeight(PageText, ClientArea.Width).y;
            if (height > ClientArea.Height)
                SetClientSize(new Vector2Int(ClientArea.Width, height));

            ProcessText();
        }
        #endregion

        #region 用于对NPC各条信息处理(字符处理)
        /// <summary>
        /// Maps a colour code to a Unity colour by exact, case-sensitive comparison, so any other
        /// string yields white. Codes 12 and 20 give the same colour as the default nextColor.
        /// ProcessTextSay upper-cases "fcolor" before calling this, so lower-case codes in scripts
        /// still resolve.
        /// </summary>
        public Color GetColor(String str)
        {
            Color color = Color.white;
            if (str.Equals("{FCOLOR/1}"))
            {
                color = Color.red;
            }
            else if (str.Equals("{FCOLOR/2}"))
            {
                color = new Color(144 / 255F, 238 / 255F, 144 / 255F);
            }
            else if (str.Equals("{FCOLOR/3}"))
            {
                color = new Color(255 / 255F, 255 / 255F, 224 / 255F);
            }
            else if (str.Equals("{FCOLOR/4}"))
            {
                color = new Color(211 / 255F, 211 / 255F, 211 / 255F);
            }
            else if (str.Equals("{FCOLOR/5}"))
            {
                color = new Color(240 / 255F, 128 / 255F, 128 / 255F);
            }
            else if (str.Equals("{FCOLOR/6}"))
            {
                color = new Color(173 / 255F, 216 / 255F, 230 / 255F);
            }
            else if (str.Equals("{FCOLOR/7}"))
            {
                color = Color.blue;
            }
            else if (str.Equals("{FCOLOR/8}"))
            {
                color = new Color(253 / 255F, 245 / 255F, 230 / 255F);
            }
            else if (str.Equals("{FCOLOR/9}"))
            {
                color = new Color(128 / 255F, 0 / 255F, 128 / 255F);
            }
            else if (str.Equals("{FCOLOR/10}"))
            {
                color = new Color(0 / 255F, 100 / 255F, 0 / 255F);
            }
            else if (str.Equals("{FCOLOR/11}"))
            {
                color = new Color(0 / 255F, 0 / 255F, 128 / 255F);
            }
            else if (str.Equals("{FCOLOR/12}"))
            {
                color = new Color(198 / 255F, 166 / 255F, 99 / 255F);
            }
            else if (str.Equals("{FCOLOR/13}"))
            {
                color = new Color(153 / 255F, 50 / 255F, 204 / 255F);
            }
            else if (str.Equals("{FCOLOR/14}"))
            {
                color = new Color(152 / 255F, 251 / 255F, 152 / 255F);
            }
            else if (str.Equals("{FCOLOR/15}"))
            {
                color = Color.yellow;
            }
            else if (str.Equals("{FCOLOR/16}"))
            {
                color = Color.black;
            }
            else if (str.Equals("{FCOLOR/17}"))
            {
                color = new Color(105 / 255F, 105 / 255F, 105 / 255F);
            }
            else if (str.Equals("{FCOLOR/18}"))
            {
                color = new Color(220 / 255F, 220 / 255F, 220 / 255F);
            }
            else if (str.Equals("{FCOLOR/19}"))
            {
                color = new Color(119 / 255F, 136 / 255F, 153 / 255F);
            }
            else if (str.Equals("{FCOLOR/20}"))
            {
                color = new Color(198 / 255F, 166 / 255F, 99 / 255F);
            }
            return color;
        }

        private string SearchString(string s, string s1, string s2)
        {
            int num = s.IndexOf(s1, 0) + s1.Length;
            int endIndex = s.IndexOf(s2, num);
            return s.Substring(num, endIndex - num);
        }

        /// <summary>
        /// Plain holder of a rectangle, an index and a length.
        /// </summary>
        public class ButtonInfo
        {
            public Rectangle Region;
            public int Index;
            public int Length;
        }

        #region 
        /// <summary>
        /// Lays out a page in two passes. The first wraps each source line to 365 pixels of
        /// 16-point text by measuring a masked copy, in which colour codes are all '*' and each
        /// link tag shows as '#' marks, one more than its text length. The masked copy is as long
        /// as the original, so break positions found in it index the original line. The second pass
        /// cuts each wrapped line into codes, text and links, creates one label per piece and wires
        /// up link clicks.
        /// </summary>
        private void ProcessTextSay(String sayss, NPCResponse npc)
        {
            // The previous page's labels are released before new ones are made, and nextColor goes
            // back to its default, so colours never carry over between pages.
            foreach (DXLabel dXLabel in Buttons)
            {
                dXLabel.Dispose();
            }
            Buttons.Clear();
            nextColor = GetColor("{FCOLOR/20}");
            // Finds each <...> tag. The match is lazy, so two tags on one line match separately.
            Regex regex = new Regex("\\<(.+?)>");
            // strList starts as a copy of the lines. Wrapped pieces replace their source line in
            // it, and m counts the extra entries earlier replacements added, so n + m still points
            // at the current line.
            string[] strArray = ((string)sayss).Split('\n');
            List<String> strList = strArray.ToList();
            #region loop
            int m = 0;
            for (int n = 0; n < (strArray.Length); n++)
            {

                // Empty lines are not wrapped. In the second pass they make no label, so they add
                // no height either.
                if (strArray[n] != null && strArray[n].Length != 0)
                {
                    string str = strArray[n];
                    /* 处理颜色 */
                    #region loop
                    for (int j = 0; j < (colorList.Length); j++)
                    {
                        // Each colour code is overwritten with asterisks of the same length, and
                        // the measuring loop skips '*', so codes take no width.
                        if (str.Contains(colorList[j]))
                        {
                            string text = "";
                            #region loop
                            for (int k = 0; k < colorList[j].Length; k++)
                            {
                                text = text.Insert(0, "*");
                            }
                            #endregion
                            str = str.Replace(colorList[j], text);
                        }
                    }
                    #endregion
                    List<string> list = new List<string>();
                    #region loop
                    foreach (Match match in regex.Matches(str))
                    {
                        list.Add(match.Groups[0].ToString());
                    }
                    #endregion
                    #region loop
                    // Masks each link tag. linkMask starts as one '*' per tag character, and its
                    // first (text length + 1) characters become '#'. Example: "<Buy/@BUY>" (10
                    // characters, text "Buy") becomes "####******". A tag is always at least four
                    // characters longer than its text, so the stars are found at index 0.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (str.Contains(list[i]))
                        {
                            string linkMask = "";
                            #region loop
                            for (int j = 0; j < list[i].Length; j++)
                            {
                                linkMask = linkMask.Insert(0, "*");
                            }
                            #endregion
                            string linkTextHashes = "";
                            #region loop
                            for (int k = 0; k < RS.Replace(list[i], "${Text}").Length; k++)
                            {
                                linkTextHashes = linkTextHashes.Insert(0, "#");
                            }
                            #endregion
                            string linkTextStars = "";
                            string str2 = "#" + linkTextHashes;
                            #region loop
                            for (int j = 0; j < str2.Length; j++)
                            {
                                linkTextStars = linkTextStars.Insert(0, "*");
                            }
                            #endregion
                            int starsIndex = linkMask.IndexOf(linkTextStars);
                            if (starsIndex >= 0)
                            {
                                linkMask = linkMask.Remove(starsIndex, linkTextStars.Length);
                                linkMask = linkMask.Insert(starsIndex, str2);
                                str = str.Replace(list[i], linkMask);
                            }
                        }
                    }
                    #endregion
                    List<char> lineChars = new List<char>();
                    #region loop
                    for (int j = 0; j < str.Length; j++)
                    {
                        lineChars.Add(str[j]);
                    }
                    #endregion
                    List<int> breakIndices = new List<int>();
                    float lineWidth = 0f;
                    string currentLine = "";
                    /* 处理换行 */
                    #region loop
                    for (int k = 0; k < lineChars.Count; k++)
                    {
                        // Measures the line one character at a time. Each character other than '*'
                        // is appended to currentLine, and a throwaway label reports the width.
                        // When the width reaches 365, a break is recorded here.
                        if (lineChars[k] != '*')

                        {
                            string previousLine = currentLine;
                            char c = lineChars[k];
                            currentLine = previousLine + c.ToString();
                            // The temporary label uses the same font and size as the labels
                            // created later, so the measured width matches what is drawn. It is
                            // disposed right after its Size is read.
                            DXLabel dXLabel2 = DXManager.InitObject<DXLabel>();
                            dXLabel2.AutoSize = true;
                            dXLabel2.Font = new Client.Controls.Font(Client.Envir.CEnvir.font, Client.Envir.CEnvir.FontSize(16f));
                            dXLabel2.Text = currentLine;
                            lineWidth = (float)dXLabel2.Size.x;
                            dXLabel2.Dispose();
                            if (lineWidth >= 365f)
                            {
                                // Avoids breaking inside a link. From the character before k, the
                                // index walks back over the run of '#', so the break lands before
                                // the link's marks and the whole link moves to the next piece. If
                                // the walk reaches index 0, no break is recorded.
                                if (lineChars[k] == '#')
                                {
                                    int breakIndex = k - 1;
                                    while (lineChars[breakIndex] == '#')
                                    {
                                        breakIndex--;
                                        if (breakIndex < 0)
                                        {
                                            breakIndex = 0;
                                            break;
                                        }
                                    }
                                    if (breakIndex > 0)
                                    {
                                        breakIndices.Add(breakIndex);
                                    }
                                    lineWidth = 0f;
                                    currentLine = "";
                                }
                                else
                                {
                                    // Plain text breaks at k itself, so the character that crossed
                                    // the limit starts the next piece.
                                    breakIndices.Add(k);
                                    lineWidth = 0f;
                                    currentLine = "";
                                }
                            }
                        }
                    }
                    #endregion
                    // Cuts the original, unmasked line at the break indices. Each piece is the
                    // span between consecutive breaks, and whatever Split leaves after the last
                    // piece becomes the final one. Example: breaks at 30 and 58 give [0,30),
                    // [30,58) and the rest.
                    List<string> wrappedLines = new List<string>();
                    #region loop
                    if (breakIndices.Count > 0)
                    {
                        string lineSegment = "";
                        string remainingText = strArray[n];
                        for (int j = 0; j < breakIndices.Count; j++)
                        {
                            if (j == 0)
                            {
                                lineSegment = strArray[n].Substring(0, breakIndices[j]);
                                remainingText = remainingText.Split(new string[]
                                {
                                lineSegment
                                }, StringSplitOptions.None)[1];
                            }
                            else
                            {
                                lineSegment = strArray[n].Substring(breakIndices[j - 1], breakIndices[j] - breakIndices[j - 1]);
                                remainingText = remainingText.Split(new string[]
                                {
                                lineSegment
                                }, StringSplitOptions.None)[1];
                            }
                            wrappedLines.Add(lineSegment);
                            if (j == breakIndices.Count - 1)
                            {
                                wrappedLines.Add(remainingText);
                            }
                        }
                        // The wrapped pieces replace the source line at n + m. They are inserted
                        // back to front so they end up in order.
                        strList.RemoveAt(n + m);
                        for (int k = wrappedLines.Count - 1; k >= 0; k--)
                        {
                            strList.Insert(n + m, wrappedLines[k]);
                        }
                        m += wrappedLines.Count - 1;
                    }
                    #endregion
                }
                
            }
            #endregion
            strArray = strList.ToArray();

            // y is the running top of the next row relative to TextPanel; contentHeight keeps its
            // final unclamped value for the scroll range.
            int y = 0;
            int contentHeight = 0;          
            #region All
            #region loop
            // Second pass, one row of labels per wrapped line. btnLableDic maps each link's
            // display text to its ID for this line only. NextButtonTime is also per line, so the
            // one-second click cooldown is shared by the links on one line but not across lines.
            for (int l = 0; l < strArray.Length; l++)
            {
                List<DXLabel> VerticalLabels = new List<DXLabel>();
                List<DXLabel> HorizontalLabels = new List<DXLabel>();
                Dictionary<string, string> btnLableDic = new Dictionary<string, string>();
                string str3 = "";

                string str4 = "";
                /* 将信息对号入座 */
                str3 = strArray[l];
                DateTime NextButtonTime = DateTime.MinValue;
                #region Color
                // Lower-case codes are upper-cased, because Split and GetColor compare exactly.
                if (str3.Contains("fcolor"))
                {
                    str3 = str3.Replace("fcolor", "FCOLOR");
                }
                if (str3.Contains("FCOLOR"))
                {
                    // Splitting on the code list drops the codes, so a regex collects them again
                    // in order and they are put back at odd positions. Example:
                    // "a{FCOLOR/1}b{FCOLOR/2}c" splits to [a, b, c] and becomes [a, {FCOLOR/1}, b,
                    // {FCOLOR/2}, c].
                    string[] segments = str3.Split(this.colorList, StringSplitOptions.None);
                    List<string> colourCodes = new List<string>();
                    List<string> segmentList = segments.ToList<string>();
                    #region loop 
                    
                    //第一部分处理开始
                    foreach (Match match2 in new Regex("\\{FCOLOR/(.+?)}").Matches((string)str3))
                    {
                        colourCodes.Add(match2.Groups[0].ToString());
                    }
                    for (int k = 0; k < segments.Length; k++)
                    {
                        if (k < colourCodes.Count)
                        {
                            segmentList.Insert(2 * k + 1, colourCodes[k]);
                        }
                    }
                    //第一部分处理结束
                    segments = segmentList.ToArray();
                    int offsetX = 0;

                    #endregion
                    #region loop

                    // Expands each segment that holds link tags into text and tag pieces inside
                    // segmentList. indexShift counts the entries already added, so j + indexShift
                    // still finds the segment. A segment whose split count is not tags + 1 stays
                    // whole.
                    int indexShift = 0;
                    for (int j = 0; j < segments.Length; j++)
                    {
                        List<string> linkTags = new List<string>();
                        string segmentText = segments[j];//segmentText获取segments 
                        foreach (Match match3 in regex.Matches(segmentText))
                        {
                            linkTags.Add(match3.Groups[0].ToString());
                        }
                        if (linkTags.Count > 0)
                        {
                            string[] linkParts = segments[j].Split(linkTags.ToArray(), StringSplitOptions.None);
                            if (linkParts.Length == linkTags.Count + 1)//如果长度为2,此时为正常的<>
                            {
                                List<string> linkPartList = linkParts.ToList<string>();
                                #region loop
                                for (int k = 0; k < linkTags.Count; k++)
                                {
                                    linkPartList.Insert(2 * k + 1, linkTags[k]);
                                }
                                #endregion
                                linkParts = linkPartList.ToArray();
                                #region loop
                                if (linkTags.Count > 0)
                                {
                                    segmentList.RemoveAt(j + indexShift);
                                    for (int k = linkParts.Length - 1; k >= 0; k--)
                                    {
                                        segmentList.Insert(j + indexShift, linkParts[k]);
                                    }
                                    indexShift += linkParts.Length - 1;
                                }
                                #endregion
                            }
                        }
                    }

                    #endregion
                    
                    segments = segmentList.ToArray();
                    #region loop
                    // Renders the pieces left to right. A colour code only changes nextColor.
                    // Every other non-empty piece becomes one label placed offsetX pixels in, and
                    // offsetX then grows by that label's width.
                    for (int x = 0; x < segments.Length; x++)
                    {
                        if (!(segments[x] == ""))
                        {
                            if (segments[x].Contains("FCOLOR"))
                            {
                                nextColor = GetColor(segments[x]);
                            }
                            else//处理文本部分
                            {
                                // A link piece is shown as its Text, and its ID is stored under
                                // that text with ordinary spaces removed; the non-breaking spaces
                                // made by TxtScript stay. Two links with the same text on one line
                                // share the ID stored last.
                                if (segments[x].Contains("<") && segments[x].Contains(">"))
                                {
                                    string str5 = "<" + this.SearchString(segments[x], "<", ">") + ">";
                                    str3 = NPCDialog.RS.Replace(str5, "${Text}");
                                    str4 = NPCDialog.RS.Replace(str5, "${ID}");
                                    str4 = str4.Replace(" ", "");
                                    btnLableDic[str3] = str4;
                                }
                                else
                                {
                                    str3 = segments[x];
                                }
                                DXLabel dXLabel3 = DXManager.InitObject<DXLabel>();
                                dXLabel3.AutoSize = true;
                                dXLabel3.Parent = TextPanel;
                                // Labels start 18 pixels right of the panel's x and 32 above its
                                // y, plus the running row offset. UpdateLocations later overwrites
                                // the y.
                                dXLabel3.Location = new Vector2Int(TextPanel.Location.x + 18 + offsetX, TextPanel.Location.y - 32 + y);
                                dXLabel3.Text = str3;
                                dXLabel3.Outline = false;
                                dXLabel3.Sound = (SoundIndex)43;
                                dXLabel3.Font = new Client.Controls.Font(Client.Envir.CEnvir.font, Client.Envir.CEnvir.FontSize(16f));
                                HorizontalLabels.Add(dXLabel3);
                                HorizontalLabels[HorizontalLabels.Count - 1].ForeColour = this.nextColor;
                                offsetX += HorizontalLabels.Last<DXLabel>().Size.x;
                                // The loop covers only the label just added.
                                foreach (DXLabel label in HorizontalLabels.GetRange(HorizontalLabels.Count - 1, 1))
                                {

                                    // A plain label whose text equals a link's text on the same
                                    // line is treated as that link too.
                                    if (btnLableDic.ContainsKey(label.Text))
                                    {
                                        // Links wider than 365 pixels get a fixed width, twice the
                                        // height and automatic height, so the label wraps its own
                                        // text instead of running past the panel.
                                        if (label.Size.x > 365)//判断宽度是否过长，用于换行
                                        {
                                            label.AutoSize = false;
                                            label.Size = new Vector2Int(365, label.Size.y * 2);
                                            label.AutoSizeHeight = true;
                                        }
                                        // Links are always yellow, whatever nextColor is. Hover
                                        // turns them red and leaving restores yellow. In observer
                                        // mode there is no hover or click behaviour.
                                        label.ForeColour = Color.yellow;
                                        label.MouseEnter += delegate (object o, PointerEventData e)
                                        {
                                            if (GameScene.Game.Observer)
                                            {
                                                return;
                                            }
                                            foreach (Client.Controls.DXLabel dXLabel4 in HorizontalLabels)
                                            {
                                                label.ForeColour = Color.red;
                                            }
                                        };
                                        label.MouseLeave += delegate (object o, PointerEventData e)
                                        {
                                            if (GameScene.Game.Observer)
                                            {
                                                return;//清除光标指向时，颜色改变
                                            }
                                            foreach (Client.Controls.DXLabel dXLabel5 in HorizontalLabels)
                                            {
                                                label.ForeColour = Color.yellow;
                                            }
                                        };
                                        // Click order: @EXIT, in any case, sends the exit key and
                                        // hides the window without waiting for the cooldown.
                                        // Otherwise a click within one second of the previous one
                                        // on this line is ignored. Obtain then opens any matching
                                        // local window, help URLs open the help box, and
                                        // everything else goes to the server.
                                        label.MouseClick += delegate (object o, PointerEventData e)
                                        {
                                            if (GameScene.Game.Observer)
                                            {
                                                return;
                                            }
                                            if (btnLableDic[label.Text].ToUpper() == "@EXIT")//退出按钮
                                            {
                                                CEnvir.Enqueue(new NPCButton
                                                {
                                                    Key = "@EXIT"
                                                });
                                                Visible = false;
                                                return;
                                            }
                                            // NextButtonTime starts at DateTime.MinValue, so the
                                            // first click on a line always passes.
                                            if (CEnvir.Now < NextButtonTime)
                                            {
                                                return;
                                            }
                                            NextButtonTime = CEnvir.Now.AddSeconds(1.0);
                                            string Key = btnLableDic[label.Text];
                                            // Obtain runs before the server packet, so a key such
                                            // as @Mount both opens the local window and is still
                                            // sent.
                                            this.Obtain(Key);
                                            // For help keys, the regex pulls out a host-like
                                            // address with an optional port, file path and query.
                                            // The user's name and server id are appended with '&'
                                            // if a query already exists, otherwise with '?'. The
                                            // help box loads the result and nothing is sent to the
                                            // server.
                                            if (Key.Contains("@HELP:URL:"))
                                            {
                                                Regex regex2 = new Regex("[a-zA-Z0-9][-a-zA-Z0-9]{0,62}(\\.[a-zA-Z0-9][-a-zA-Z0-9]{0,62})+(:\\d+)*(\\/\\w+\\.\\w+)*([\\?&]\\w+=\\w*)*");
                                                string helpUrl = regex2.Match(Key).Value;
                                                if (helpUrl.Contains("?"))
                                                {
                                                    helpUrl += string.Format("&username={0}&serverid={1}", GameScene.Game.User.Name, CEnvir.ServerID);
                                                }
                                                else
                                                {
                                                    helpUrl += string.Format("?username={0}&serverid={1}", GameScene.Game.User.Name, CEnvir.ServerID);
                                                }
                                                GameScene.Game.HelpBpx.TitleLabel.Text = "帮助";
                                                GameScene.Game.HelpBpx.Visible = true;
                                                GameScene.Game.HelpBpx.WebView.InitialUrl = helpUrl;
                                                return;
                                            }
                                            // A key with no '@' must be a number, because
                                            // int.Parse throws otherwise; it is sent as ButtonID.
                                            // Such a key cannot start with "@@", so execution also
                                            // reaches the final send, and a numeric key produces
                                            // two NPCButton packets.
                                            if (!Regex.IsMatch(Key, "\\@"))
                                            {
                                                CEnvir.Enqueue(new NPCButton
                                                {
                                                    ButtonID = int.Parse(Key)
                                                });
                                            }
                                            // Keys beginning with "@@" ask for input first, in a
                                            // modal window captioned with the link text.
                                            // Confirming sends the key, the NPC object id and the
                                            // typed value.
                                            if (Key.StartsWith("@@"))
                                            {
                                                DXInputWindow window = DXManager.InitObject<DXInputWindow>();
                                                window.ConfirmButton.Enabled = false;
                                                window.Modal = true;
                                                window.message = label.Text;
                                                window.caption = label.Text;
                                                window.ValueTextBox.TextBox.TextChanged += delegate (object o1, EventArgs e1)
                                                {
                                                    // IsMatch on \d+ needs only one digit somewhere in
                                                    // the text, so "12abc" also enables the confirm
                                                    // button.
                                                    window.ConfirmButton.Enabled = new Regex("\\d+").IsMatch(window.ValueTextBox.TextBox.GetComponent<InputField>().text.Trim());
                                                };
                                                window.ConfirmButton.MouseClick += delegate (object o1, PointerEventData e1)
                                                {
                                                    CEnvir.Enqueue(new NPCButton
                                                    {
                                                        Key = Key,
                                                        ObjectID = npc.ObjectID,
                                                        Text = window.Value
                                                    });
                                                };
                                                return;
                                            }
                                            CEnvir.Enqueue(new NPCButton
                                            {
                                                Key = Key,
                                                ObjectID = npc.ObjectID
                                            });
                                        };
                                    }
                                    // Every label, link or not, goes into Buttons and forwards
                                    // wheel and drag to the scroll bar, so scrolling still works
                                    // while the pointer is over text.
                                    this.Buttons.Add(label);
                                    label.MouseWheel += new EventHandler<PointerEventData>(this.ScrollBar.DoMouseWheel);
                                    label.MouseDrag += new EventHandler<PointerEventData>(this.ScrollBar.DoMouseDrag);
                                }
                            }
                        }
                    }
                    #endregion
                    // The row advances by the last label's height plus LineSpacing, not by the
                    // tallest label's height, and a row with no labels adds nothing.
                    if (HorizontalLabels.Count != 0)
                    {
                        y += HorizontalLabels.Last<DXLabel>().Size.y + LineSpacing;
                    }
                }
                else
                {
                    /* 
                     * 处理文本 
                     */
                    int offsetX = 0;
                    // Lines without a colour code are cut only at link tags, and the tags are put
                    // back at odd positions as above. If the split count does not match, the bare
                    // pieces are used and the tags are not shown.
                    List<string> linkTags = new List<string>();
                    string sayss1 = strArray[l];
                    foreach (Match match4 in regex.Matches(sayss1))
                    {
                        linkTags.Add(match4.Groups[0].ToString());
                    }
                    #region loop
                    string[] segments = new string[0];
                    if (linkTags.Count > 0)
                    {
                        segments = str3.Split(linkTags.ToArray(), StringSplitOptions.None);
                        if (segments.Length == linkTags.Count + 1)
                        {
                            List<string> segmentList = segments.ToList<string>();
                            for (int k = 0; k < linkTags.Count; k++)
                            {
                                segmentList.Insert(2 * k + 1, linkTags[k]);
                            }
                            segments = segmentList.ToArray();
                        }
                    }
                    else
                    {
                        // With no tags, the whole line is one piece.
                        segments = new string[]
                        {
                                str3
                        };
                    }
                    #endregion
                    #region loop
                    for (int l2 = 0; l2 < segments.Length; l2++)
                    {
                        if (!(segments[l2] == ""))
                        {
                            if (segments[l2].Contains("<") && segments[l2].Contains(">"))
                            {
                                string str5 = "<" + this.SearchString(segments[l2], "<", ">") + ">";
                                str3 = NPCDialog.RS.Replace(str5, "${Text}");
                                str4 = NPCDialog.RS.Replace(str5, "${ID}");
                                str4 = str4.Replace(" ", "");
                                btnLableDic[str3] = str4;
                            }
                            else
                            {
                                str3 = segments[l2];
                            }
                            DXLabel dXLabel = DXManager.InitObject<DXLabel>();
                            dXLabel.AutoSize = true;
                            dXLabel.Parent = TextPanel;
                            // Plain text takes the colour left by the most recent code on an
                            // earlier line, or the default.
                            dXLabel.ForeColour = this.nextColor;
                            dXLabel.Location = new Vector2Int(TextPanel.Location.x + 18 + offsetX, TextPanel.Location.y - 32 + y);
                            dXLabel.Text = str3;
                            dXLabel.Outline = false;
                            dXLabel.Sound = (SoundIndex)43;
                            dXLabel.Font = new Client.Controls.Font(Client.Envir.CEnvir.font, Client.Envir.CEnvir.FontSize(16f));
                            VerticalLabels.Add(dXLabel);
                            offsetX = offsetX + VerticalLabels.Last<DXLabel>().Size.x;
                            foreach (DXLabel label2 in VerticalLabels.GetRange(VerticalLabels.Count - 1, 1))
                            {
                                if (btnLableDic.ContainsKey(label2.Text))
                                {
                                    if (label2.Size.x > 365)//判断宽度是否过长，用于换行
                                    {
                                        label2.AutoSize = false;
                                        label2.Size = new Vector2Int(365, label2.Size.y * 2);
                                        label2.AutoSizeHeight = true;
                                    }
                                    label2.ForeColour = Color.yellow;
                                    // Link objects are named from their x position and width.
                                    label2.gameObject.name = "DXLabel" + label2.Location.x + label2.Size.x;
                                    label2.MouseEnter += delegate (object o, PointerEventData e)
                                    {
                                        if (GameScene.Game.Observer)
                                        {
                                            return;
                                        }
                                        foreach (Client.Controls.DXLabel dXLabel4 in VerticalLabels)
                                        {
                                            label2.ForeColour = Color.red;
                                        }
                                    };
                                    label2.MouseLeave += delegate (object o, PointerEventData e)
                                        {
                                            if (GameScene.Game.Observer)
                                            {
                                                return;
                                            }
                                            foreach (Client.Controls.DXLabel dXLabel5 in VerticalLabels)
                                            {
                                                label2.ForeColour = Color.yellow;
                                            }
                                        };
                                    // Same click handling as in the coloured-line branch: exit,
                                    // per-line cooldown, Obtain, help URL, numeric ButtonID, an
                                    // input prompt for "@@", then the keyed packet.
                                    label2.MouseClick += delegate (object o, PointerEventData e)
                                            {
                                                if (GameScene.Game.Observer)
                                                {
                                                    return;
                                                }
                                                if (btnLableDic[label2.Text].ToUpper() == "@EXIT")
                                                {
                                                    CEnvir.Enqueue(new NPCButton
                                                    {
                                                        Key = "@EXIT"
                                                    });
                                                    Visible = false;
                                                    return;
                                                }
                                                if (CEnvir.Now < NextButtonTime)
                                                {
                                                    return;
                                                }
                                                NextButtonTime = CEnvir.Now.AddSeconds(1.0);
                                                string Key = btnLableDic[label2.Text];
                                                this.Obtain(Key);
                                                if (Key.Contains("@HELP:URL:"))
                                                {
                                                    Regex regex2 = new Regex("[a-zA-Z0-9][-a-zA-Z0-9]{0,62}(\\.[a-zA-Z0-9][-a-zA-Z0-9]{0,62})+(:\\d+)*(\\/\\w+\\.\\w+)*([\\?&]\\w+=\\w*)*");
                                                    string helpUrl = regex2.Match(Key).Value;
                                                    if (helpUrl.Contains("?"))
                                                    {
                                                        helpUrl += string.Format("&username={0}&serverid={1}", GameScene.Game.User.Name, CEnvir.ServerID);
                                                    }
                                                    else
                                                    {
                                                        helpUrl += string.Format("?username={0}&serverid={1}", GameScene.Game.User.Name, CEnvir.ServerID);
                                                    }
                                                    GameScene.Game.HelpBpx.TitleLabel.Text = "帮助";
                                                    GameScene.Game.HelpBpx.Visible = true;
                                                    GameScene.Game.HelpBpx.WebView.InitialUrl = helpUrl;
                                                    return;
                                                }
                                                if (!Regex.IsMatch(Key, "\\@"))
                                                {
                                                    CEnvir.Enqueue(new NPCButton
                                                    {
                                                        ButtonID = int.Parse(Key)
                                                    });
                                                }
                                                if (Key.StartsWith("@@"))
                                                {
                                                    DXInputWindow window = DXManager.InitObject<DXInputWindow>();
                                                    window.message = label2.Text;
                                                    window.caption = label2.Text;
                                                    window.ConfirmButton.Enabled = false;
                                                    window.Modal = true;
                                                    window.ValueTextBox.TextBox.TextChanged += delegate (object o1, EventArgs e1)
                                                    {
                                                        window.ConfirmButton.Enabled = new Regex("\\d+").IsMatch(window.ValueTextBox.TextBox.GetComponent<InputField>().text.Trim());
                                                    };
                                                    window.ConfirmButton.MouseClick += delegate (object o1, PointerEventData e1)
                                                    {
                                                        CEnvir.Enqueue(new NPCButton
                                                        {
                                                            Key = Key,
                                                            ObjectID = npc.ObjectID,
                                                            Text = window.Value
                                                        });
                                                    };
                                                    return;
                                                }
                                                CEnvir.Enqueue(new NPCButton
                                                {
                                                    Key = Key,
                                                    ObjectID = npc.ObjectID
                                                });
                                            };
                                }
                                this.Buttons.Add(label2);

                                label2.MouseWheel += new EventHandler<PointerEventData>(this.ScrollBar.DoMouseWheel);
                                label2.MouseDrag += new EventHandler<PointerEventData>(this.ScrollBar.DoMouseDrag);
                            }
                        }
                    }
                    #endregion
                    if (VerticalLabels.Count != 0)
                    {
                        y += VerticalLabels.Last<DXLabel>().Size.y + LineSpacing;
                    }
                }
                #endregion
            }
            #endregion
            // contentHeight keeps the raw total for the scroll range. y is raised to 175 when
            // below 125 and capped at 200: 90 becomes 175, 160 stays 160, and 320 becomes 200.
            contentHeight = y;
            if (y < 125)
            {
                y = 175;
            }
            if (y > 200)
            {
                y = 200;
            }

            /*
             * 文本位置处理
             */
            #region loop
            for (int l = 0; l < tempLableDic.Keys.Count; l++)
            {
                // Releases the previous page's row lists before the rows are regrouped.
                for (int j = 0; j < tempLableDic[l].Count; j++)
                {
                    tempLableDic[l][j].Dispose();
                }
            }
            tempLableDic.Clear();
            // Groups Buttons into rows. Consecutive labels with the same y as the last label of
            // the current row join it, and any other y starts a new row under the next key.
            // Buttons[0] is added first, and the Contains check stops it being added twice when k
            // is 0. With no labels, the rows stay cleared and neither the layout nor the scroll
            // bar is updated.
            if (this.Buttons.Count > 0)
            {
                int rowIndex = 0;
                List<DXLabel> dic = new List<DXLabel>();
                dic.Add(this.Buttons[0]);
                this.tempLableDic[rowIndex] = dic;
                for (int k = 0; k < this.Buttons.Count; k++)
                {
                    if (this.tempLableDic[rowIndex].Last<DXLabel>().Location.y == this.Buttons[k].Location.y)
                    {
                        if (!this.tempLableDic[rowIndex].Contains(this.Buttons[k]))
                        {
                            this.tempLableDic[rowIndex].Add(this.Buttons[k]);
                        }
                    }
                    else
                    {
                        rowIndex++;
                        List<DXLabel> eff = new List<DXLabel>();
                        eff.Add(this.Buttons[k]);
                        this.tempLableDic[rowIndex] = eff;
                    }
                }
                this.UpdateLocations();
                this.UpdateScrollBar(y, contentHeight);
            }
            #endregion
            #endregion 


        }
        #endregion

        /// <summary>
        /// Clears the page's labels, but only when OriginalScript has set a bracket-format Page. It
        /// rebuilds nothing.
        /// </summary>
        private void ProcessText()
        {
            if (Page == null)
                return;

            foreach (DXLabel label in Buttons)
            {
                label.Dispose();
            }
            Buttons.Clear();
        }
        #endregion
        #endregion
        #region Obtain

        public void Obtain(string Commad)
        {
            switch (Commad)
            {
                case "@Friend":
                    GameScene.Game.FriendsBox.Visible = true;
                    break;
                case "@Forge":
                    GameScene.Game.UIForgeBox.Visible = true;
                    break;
                case "@Mount":
                    GameScene.Game.MountBox.Visible = true;
                    break;
                // @MarketPlace and @Search open the same market box with different tabs: the store
                // pair with the bullion tab selected, or the search and consign pair with search
                // selected.
                case "@MarketPlace":
                    GameScene.Game.MarketPlaceBox.Visible = true;
                    GameScene.Game.MarketPlaceBox.StoreTab.TabButton.Visible = true;
                    GameScene.Game.MarketPlaceBox.StoreTab.TabButton.Location = new Vector2Int(120, 0);
                    GameScene.Game.MarketPlaceBox.BullionStoreTab.TabButton.Visible = true;

                    GameScene.Game.MarketPlaceBox.SearchTab.TabButton.Visible = false;
                    GameScene.Game.MarketPlaceBox.ConsignTab.TabButton.Visible = false;
                    GameScene.Game.MarketPlaceBox.TabControl.SelectedTab = GameScene.Game.MarketPlaceBox.BullionStoreTab;
                    GameScene.Game.MarketPlaceBox.TitleLabel.Text = "商城";
                    break;
                case "@Search":
                    GameScene.Game.MarketPlaceBox.Visible = true;
                    GameScene.Game.MarketPlaceBox.StoreTab.TabButton.Visible = false;
                    GameScene.Game.MarketPlaceBox.BullionStoreTab.TabButton.Visible = false;

                    GameScene.Game.MarketPlaceBox.SearchTab.TabButton.Visible = true;
                    GameScene.Game.MarketPlaceBox.ConsignTab.TabButton.Visible = true;
                    GameScene.Game.MarketPlaceBox.TabControl.SelectedTab = GameScene.Game.MarketPlaceBox.SearchTab;
                    GameScene.Game.MarketPlaceBox.TitleLabel.Text = "寄售";
                    break;
                case "@Pet":
                    GameScene.Game.CompanionBox.Visible = true;
                    break;
                case "@TreasureHunting":
                    GameScene.Game.TreasureHuntBox.Visible = true;
                    break;
                case "@Prepaid":
                    GameScene.Game.UIPrepaidBox.Visible = true;
                    break;
                case "@RechargeRanking":
                    GameScene.Game.RechargeRankingBox.Visible = true;
                    break;
                case "@Recharge":
                    GameScene.Game.UiRechargeBox.Visible = true;
                    break;
                case "@Generous":
                    GameScene.Game.UiGenerousGiftBox.Visible = true;
                    break;
                case "@WXExchange":
                    GameScene.Game.WeChatAttentionBox.Visible = true;
                    break;
                case "@RedEnvelopes":
                    GameScene.Game.RedEnvelopesBox.Visible = true;
                    break;
                case "@SendCity":
                    GameScene.Game.SandCityWarBox.Visible = true;
                    break;
                case "@Dungeon":
                    GameScene.Game.DungeonBox.Visible = true;
                    break;
                case "@DailyAttendance":
                    GameScene.Game.DailyAttendanceBox.Visible = true;
                    break;
                case "@Welfare":
                    GameScene.Game.OnlineRewardsBox.Visible = true;
                    break;
                case "@OnlineRewards":
                    GameScene.Game.OnlineRewardsBox.Visible = true;
                    break;
                case "@DailyActivity":
                    GameScene.Game.DailyActivityBox.Visible = true;
                    break;
            }
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the child controls and label lists after the base class has disposed. A label
        /// can sit in both Buttons and tempLableDic, so each one is checked for IsDisposed before
        /// Dispose. Fields are set to null afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                Page = null;

                if (PageText != null)
                {
                    if (!PageText.IsDisposed)
                        PageText.Dispose();
                    PageText = null;
                }

                if (ScrollBar != null)
                {
                    if (!ScrollBar.IsDisposed)
                        ScrollBar.Dispose();
                    ScrollBar = null;
                }

                if (TextPanel != null)
                {
                    if (!TextPanel.IsDisposed)
                        TextPanel.Dispose();
                    TextPanel = null;
                }

                if (Buttons != null)
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        if (Buttons[i] != null)
                        {
                            if (!Buttons[i].IsDisposed)
                                Buttons[i].Dispose();
                            Buttons[i] = null;
                        }
                    }
                    Buttons.Clear();
                    Buttons = null;
                }

                #region delect Lable
                if (tempLableDic != null)
                {
                    // tempLableDic keys run from 0 to Count-1, so indexing by the loop counter
                    // reaches every row.
                    for (int i = 0; i < tempLableDic.Count; i++)
                    {
                        for (int j = 0; j < tempLableDic[i].Count; j++)
                        {
                            if (tempLableDic[i][j] != null)
                            {
                                if (!tempLableDic[i][j].IsDisposed)
                                    tempLableDic[i][j].Dispose();
                                tempLableDic[i][j] = null;
                            }
                        }
                    }
                    tempLableDic.Clear();
                    tempLableDic = null;
                }
                #endregion

                

                // Opened is cleared here without sending NPCClose.
                Opened = false;
            }
        }

        #endregion

    }
}
