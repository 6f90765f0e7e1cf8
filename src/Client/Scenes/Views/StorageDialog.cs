/*
 * Shows the player's storage as a window of up to 20 pages, each holding 50 item cells. The cells
 * all belong to one DXItemGrid, but Awake moves them onto per-page container controls. Cells on
 * later pages reuse the positions of the first 50 cells, so every page looks the same. The
 * previous and next buttons change PageIndex and call RefreshStorage, which shows only the
 * matching page and enables cells up to the storage size. When the window appears it goes back to
 * page one and also opens the inventory and its deposit control; when it hides, it clears the
 * grid's links.
 */
namespace Client.Scenes.Views
{
    using Client.Controls;
    using Client.Envir;
    using Client.Scenes;
    using Client.UserModels;
    using Library;
    using Library.Network;
    using Library.Network.ClientPackets;
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    
    /// <summary>
    /// Awake builds all child controls in a fixed order, and the later visibility callbacks and
    /// page handlers rely on those fields being set.
    /// </summary>
    public sealed class StorageDialog : DXWindow
    {
        
        /// <summary>
        /// One grid that holds every storage cell; its cells are split across the page controls
        /// rather than shown inside its own parent.
        /// </summary>
        public DXItemGrid Grid;
        
        public bool IsLocation;
        
        public DXButton ClearButton;
        
        /// <summary>
        /// Parent of Grid and the base for the page layout; it is hidden at the end of Awake once
        /// the cells have been moved to the page controls.
        /// </summary>
        public DXControl StorageControl;
        
        /// <summary>
        /// One container per page, indexed from zero, while PageIndex counts from one; its length
        /// is fixed at Awake from MaxPage.
        /// </summary>
        public DXControl[] StoragePageControl;
        
        private int _PageIndex;
        
        /// <summary>
        /// Upper bound used to clamp the next-page handler and to show the total in the label;
        /// changing it after Awake does not resize StoragePageControl.
        /// </summary>
        public int MaxPage;
        
        public DXButton PreviousPageBtn;
        
        public DXButton NextPageBtn;
        
        public DXLabel PageLabel;

        /// <summary>
        /// Keeps the inventory window in step with this dialog, but only when an inventory box
        /// exists.
        /// </summary>
        public override void OnIsVisibleChanged(bool oValue, bool nValue)
        {
            base.OnIsVisibleChanged(oValue, nValue);
            // Returning here also skips ClearLinks, so the grid's links are cleared on hide only
            // when the inventory box is present.
            if ((GameScene.Game.InventoryBox == null))
            {
                return;
            }
            if ((this.IsVisible == false))
            {
                this.Grid.ClearLinks();
            }
            // Opening storage forces the inventory and its Deposit control visible, so the player
            // can move items between the two.
            if (this.IsVisible == true)
            {
                GameScene.Game.InventoryBox.Visible = true;
                GameScene.Game.InventoryBox.Deposit.Visible = true;
            }
        }

        /// <summary>
        /// Each time the dialog becomes visible, paging resets to the first page, whatever page was
        /// open before.
        /// </summary>
        public override void OnVisibleChanged(bool oValue, bool nValue)
        {
            base.OnVisibleChanged(oValue, nValue);
            // The null check skips the reset once Dispose has cleared StoragePageControl.
            if ((this.Visible && (this.StoragePageControl != null)))
            {
                for (int i = 0; (i < this.StoragePageControl.Length); i++)
                {
                    this.StoragePageControl[i].Visible = false;
                }
                // Page one is index 0 in the array but PageIndex 1; for example, the label then
                // reads "1/20" with the default MaxPage.
                this.StoragePageControl[0].Visible = true;
                this.PageIndex = 1;
                this.PageLabel.Text = string.Format("{0}/{1}", this.PageIndex, this.MaxPage);
            }
        }

        /// <summary>
        /// The window reports no window type, a fixed size and automatic visibility to the DXWindow
        /// base.
        /// </summary>
        public override WindowType Type
        {
            get
            {
                return WindowType.None;
            }
        }

        public override bool CustomSize
        {
            get
            {
                return false;
            }
        }

        public override bool AutomaticVisiblity
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Plain accessor with no clamping; the page button handlers keep the value between 1 and
        /// MaxPage.
        /// </summary>
        public int PageIndex
        {
            get
            {
                return this._PageIndex;
            }
            set
            {
                this._PageIndex = value;
            }
        }

        /// <summary>
        /// The build order matters: MaxPage is set before the page array is sized from it, and the
        /// page controls exist before grid cells are moved onto them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            this.name = "StorageDialog";
            this.TitleLabel.Text = "仓库";
            this.PageIndex = 1;
            // The page count is fixed at 20 here, which at 50 cells per page covers grid indices 0
            // to 999.
            this.MaxPage = 20;
            this.SetClientSize(new Vector2Int(350, 250));
            // Header strip across the top of the client area that holds the clear button.
            DXControl box = DXManager.InitObject<DXControl>();
            box.Parent = this;
            box.Size = new Vector2Int(350, 26);
            box.Location = new Vector2Int(this.ClientArea.Location.x, this.ClientArea.Location.y);
            box.Border = true;
            // Each colour channel is a byte value divided by 255 to fit Unity's 0 to 1 colour
            // range.
            box.BorderColour = new Color((((float)(0xc6)) 
                            / ((float)(0xff))), (((float)(0xa6)) 
                            / ((float)(0xff))), (((float)(99)) 
                            / ((float)(0xff))));
            this.ClearButton = DXManager.InitObject<DXButton>();
            this.ClearButton.Size = new Vector2Int(80, DXControl.SmallButtonHeight);
            // Right-aligns the button inside the strip: x = 350 - 80 = 270, with a 4 pixel top
            // offset.
            this.ClearButton.Location = new Vector2Int((box.Size.x - this.ClearButton.Size.x), 4);
            this.ClearButton.Parent = box;
            this.ClearButton.ButtonType = ButtonType.SmallButton;
            this.ClearButton.Label.Text = "取出";
            this.ClearButton.MouseClick += new System.EventHandler<UnityEngine.EventSystems.PointerEventData>(this.ClearButton_MouseClick);
            // StorageControl and every page control share the same 350 by 177 rectangle at (9,
            // 73), so the pages stack exactly on top of each other.
            this.StorageControl = DXManager.InitObject<DXControl>();
            this.StorageControl.Parent = this;
            this.StorageControl.Size = new Vector2Int(0x15e, 0xb1);
            this.StorageControl.Location = new Vector2Int(9, 73);
            // RectMask2D clips child graphics to this rectangle, so cells outside the visible area
            // are not drawn.
            this.StorageControl.gameObject.AddComponent<RectMask2D>();
            this.StoragePageControl = new DXControl[this.MaxPage];
            for (int i = 0; (i < this.StoragePageControl.Length); i++)
            {
                // Every page control is parented to the dialog itself, not to StorageControl, so
                // hiding StorageControl does not hide them.
                this.StoragePageControl[i] = DXManager.InitObject<DXControl>();
                this.StoragePageControl[i].Parent = this;
                this.StoragePageControl[i].Size = new Vector2Int(0x15e, 0xb1);
                this.StoragePageControl[i].Location = new Vector2Int(9, 73);
                this.StoragePageControl[i].gameObject.AddComponent<RectMask2D>();
            }
            // The grid is laid out inside StorageControl at the origin, which gives the first 50
            // cells the positions later pages copy.
            this.Grid = DXManager.InitObject<DXItemGrid>();
            this.Grid.Parent = this.StorageControl;
            // Ten columns by one hundred rows; the first 50 cells fill five rows, which is one
            // page.
            this.Grid.GridSize = new Vector2Int(10, 100);
            this.Grid.Location = Vector2Int.zero;
            this.Grid.GridType = GridType.Storage;
            // The item array is sized from the game's current storage size, so GameScene.Game must
            // already exist when Awake runs.
            this.Grid.ItemGrid = new ClientUserItem[GameScene.Game.StorageSize];
            // Cell j goes to page j / 50 and takes the location of cell j mod 50; for example j =
            // 137 falls in 100 to 149, so it goes to page 2 at cell 37's position.
            for (int j = 0; (j < this.Grid.Grid.Length); j++)
            {
                // The first 50 cells keep the positions the grid gave them and only change parent,
                // since they are the templates for every other page.
                if ((j < 50))
                {
                    this.Grid.Grid[j].Parent = this.StoragePageControl[0];
                }
                else
                {
                    // From here on each branch covers one block of 50 indices; copying the
                    // location from an earlier index only works because cells 0 to 49 are placed
                    // first in this ascending loop.
                    if (((j >= 50) 
                                && (j < 100)))
                    {
                        this.Grid.Grid[j].Parent = this.StoragePageControl[1];
                        this.Grid.Grid[j].Location = this.Grid.Grid[(j - 50)].Location;
                    }
                    else
                    {
                        if (((j >= 100) 
                                    && (j < 150)))
                        {
                            this.Grid.Grid[j].Parent = this.StoragePageControl[2];
                            this.Grid.Grid[j].Location = this.Grid.Grid[(j - 100)].Location;
                        }
                        else
                        {
                            if (((j >= 150) 
                                        && (j < 200)))
                            {
                                this.Grid.Grid[j].Parent = this.StoragePageControl[3];
                                this.Grid.Grid[j].Location = this.Grid.Grid[(j - 150)].Location;
                            }
                            else
                            {
                                if (((j >= 200) 
                                            && (j < 250)))
                                {
                                    this.Grid.Grid[j].Parent = this.StoragePageControl[4];
                                    this.Grid.Grid[j].Location = this.Grid.Grid[(j - 200)].Location;
                                }
                                else
                                {
                                    if (((j >= 250) 
                                                && (j < 300)))
                                    {
                                        this.Grid.Grid[j].Parent = this.StoragePageControl[5];
                                        this.Grid.Grid[j].Location = this.Grid.Grid[(j - 250)].Location;
                                    }
                                    else
                                    {
                                        if (((j >= 300) 
                                                    && (j < 350)))
                                        {
                                            this.Grid.Grid[j].Parent = this.StoragePageControl[6];
                                            this.Grid.Grid[j].Location = this.Grid.Grid[(j - 300)].Location;
                                        }
                                        else
                                        {
                                            if (((j >= 350) 
                                                        && (j < 400)))
                                            {
                                                this.Grid.Grid[j].Parent = this.StoragePageControl[7];
                                                this.Grid.Grid[j].Location = this.Grid.Grid[(j - 350)].Location;
                                            }
                                            else
                                            {
                                                if (((j >= 400) 
                                                            && (j < 450)))
                                                {
                                                    this.Grid.Grid[j].Parent = this.StoragePageControl[8];
                                                    this.Grid.Grid[j].Location = this.Grid.Grid[(j - 400)].Location;
                                                }
                                                else
                                                {
                                                    if (((j >= 450) 
                                                                && (j < 500)))
                                                    {
                                                        this.Grid.Grid[j].Parent = this.StoragePageControl[9];
                                                        this.Grid.Grid[j].Location = this.Grid.Grid[(j - 450)].Location;
                                                    }
                                                    else
                                                    {
                                                        if (((j >= 500) 
                                                                    && (j < 550)))
                                                        {
                                                            this.Grid.Grid[j].Parent = this.StoragePageControl[10];
                                                            this.Grid.Grid[j].Location = this.Grid.Grid[(j - 500)].Location;
                                                        }
                                                        else
                                                        {
                                                            if (((j >= 550) 
                                                                        && (j < 600)))
                                                            {
                                                                this.Grid.Grid[j].Parent = this.StoragePageControl[11];
                                                                this.Grid.Grid[j].Location = this.Grid.Grid[(j - 550)].Location;
                                                            }
                                                            else
                                                            {
                                                                if (((j >= 600) 
                                                                            && (j < 650)))
                                                                {
                                                                    this.Grid.Grid[j].Parent = this.StoragePageControl[12];
                                                                    this.Grid.Grid[j].Location = this.Grid.Grid[(j - 600)].Location;
                                                                }
                                                                else
                                                                {
                                                                    if (((j >= 650) 
                                                                                && (j < 700)))
                                                                    {
                                                                        this.Grid.Grid[j].Parent = this.StoragePageControl[13];
                                                                        this.Grid.Grid[j].Location = this.Grid.Grid[(j - 650)].Location;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (((j >= 700) 
                                                                                    && (j < 750)))
                                                                        {
                                                                            this.Grid.Grid[j].Parent = this.StoragePageControl[14];
                                                                            this.Grid.Grid[j].Location = this.Grid.Grid[(j - 700)].Location;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (((j >= 750) 
                                                                                        && (j < 800)))
                                                                            {
                                                                                this.Grid.Grid[j].Parent = this.StoragePageControl[15];
                                                                                this.Grid.Grid[j].Location = this.Grid.Grid[(j - 750)].Location;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (((j >= 800) 
                                                                                            && (j < 850)))
                                                                                {
                                                                                    this.Grid.Grid[j].Parent = this.StoragePageControl[16];
                                                                                    this.Grid.Grid[j].Location = this.Grid.Grid[(j - 800)].Location;
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (((j >= 850) 
                                                                                                && (j < 900)))
                                                                                    {
                                                                                        this.Grid.Grid[j].Parent = this.StoragePageControl[17];
                                                                                        this.Grid.Grid[j].Location = this.Grid.Grid[(j - 850)].Location;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (((j >= 900) 
                                                                                                    && (j < 950)))
                                                                                        {
                                                                                            this.Grid.Grid[j].Parent = this.StoragePageControl[18];
                                                                                            this.Grid.Grid[j].Location = this.Grid.Grid[(j - 900)].Location;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (((j >= 950) 
                                                                                                        && (j < 1000)))
                                                                                            {
                                                                                                this.Grid.Grid[j].Parent = this.StoragePageControl[19];
                                                                                                this.Grid.Grid[j].Location = this.Grid.Grid[(j - 950)].Location;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // After the loop, every cell with index below 1000 sits on a page control, so hiding
            // the grid's original parent leaves paging to the page controls alone.
            this.StorageControl.Visible = false;
            this.PreviousPageBtn = DXManager.InitObject<DXButton>();
            this.PreviousPageBtn.Parent = this;
            this.PreviousPageBtn.Label.Text = "上一页";
            // Both page buttons use the same interface image index and a fixed 64 by 27 size, so
            // they match each other.
            this.PreviousPageBtn.Label.Font = new Client.Controls.Font(CEnvir.font, CEnvir.FontSize(10f));
            this.PreviousPageBtn.LibraryFile = LibraryFile.Interface;
            this.PreviousPageBtn.Index = 8125;
            this.PreviousPageBtn.Location = new Vector2Int(36, 260);
            this.PreviousPageBtn.FixedSize = true;
            this.PreviousPageBtn.Size = new Vector2Int(64, 27);
            // Moves back one page; at page 1 the value would become 0, so it is set back to 1 and
            // the handler returns without touching the label or refreshing.
            this.PreviousPageBtn.MouseClick += ((o, e) => 
                    {
                        this.PageIndex = (this.PageIndex - 1);
                        if ((this.PageIndex <= 0))
                        {
                            this.PageIndex = 1;
                            return;
                        }
                        // The label is updated before RefreshStorage so it matches the page that
                        // becomes visible; PageLabel is created after this handler is attached,
                        // but it exists by the time a click runs.
                        this.PageLabel.Text = string.Format("{0}/{1}", this.PageIndex, this.MaxPage);
                        this.RefreshStorage();
                    });
            this.PageLabel = DXManager.InitObject<DXLabel>();
            this.PageLabel.Parent = this;
            this.PageLabel.Text = string.Format("{0}/{1}", this.PageIndex, this.MaxPage);
            this.PageLabel.Font = new Client.Controls.Font(CEnvir.font, CEnvir.FontSize(11f));
            this.PageLabel.ForeColour = Color.white;
            // Places the label between the buttons: 36 + 64 + 70 = 170 on x, five pixels lower
            // than the buttons.
            this.PageLabel.Location = new Vector2Int((this.PreviousPageBtn.Location.x + (this.PreviousPageBtn.Size.x + 70)), 265);
            this.NextPageBtn = DXManager.InitObject<DXButton>();
            this.NextPageBtn.Parent = this;
            this.NextPageBtn.Label.Text = "下一页";
            this.NextPageBtn.Label.Font = new Client.Controls.Font(CEnvir.font, CEnvir.FontSize(10f));
            this.NextPageBtn.LibraryFile = LibraryFile.Interface;
            this.NextPageBtn.Index = 8125;
            // Offset from the previous button, so moving that button also moves this one: 36 + 234
            // = 270.
            this.NextPageBtn.Location = new Vector2Int((this.PreviousPageBtn.Location.x + 234), 260);
            this.NextPageBtn.FixedSize = true;
            this.NextPageBtn.Size = new Vector2Int(64, 27);
            // Moves forward one page; going past MaxPage, for example 21 with MaxPage 20, is
            // clamped back to 20, and the handler returns with no refresh.
            this.NextPageBtn.MouseClick += ((o, e) => 
                    {
                        this.PageIndex = (this.PageIndex + 1);
                        if ((this.PageIndex > this.MaxPage))
                        {
                            this.PageIndex = this.MaxPage;
                            return;
                        }
                        this.PageLabel.Text = string.Format("{0}/{1}", this.PageIndex, this.MaxPage);
                        this.RefreshStorage();
                    });
        }

        /// <summary>
        /// Sends a request for the item in the currently selected cell, then clears the selection
        /// so the same cell is not sent twice.
        /// </summary>
        private void ClearButton_MouseClick(object sender, PointerEventData e)
        {
            // With no cell selected the click does nothing and sends no packet.
            if ((GameScene.Game.SelectedCell != null))
            {
                // The packet carries only the selected cell's Slot, so the server works out from
                // that index which item to move.
                CEnvir.Enqueue(new BackPackItems {
                            Index = GameScene.Game.SelectedCell.Slot});
                GameScene.Game.SelectedCell = null;
            }
        }

        /// <summary>
        /// Clicking anywhere on the window brings it to the front.
        /// </summary>
        public override void OnMouseDown(PointerEventData e)
        {
            base.OnMouseDown(e);
            // In Unity UI the last sibling is drawn on top of the others under the same parent.
            this.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Brings the display in line with PageIndex and the current storage size; the page buttons
        /// call it after each successful page change.
        /// </summary>
        public void RefreshStorage()
        {
            // Only the page control at PageIndex - 1 is shown; for example PageIndex 3 shows
            // StoragePageControl[2] and hides the other 19.
            for (int x = 0; (x < this.StoragePageControl.Length); x++)
            {
                if ((this.PageIndex == (x + 1)))
                {
                    this.StoragePageControl[x].Visible = true;
                }
                else
                {
                    this.StoragePageControl[x].Visible = false;
                }
            }
            // Cells below StorageSize are enabled and redrawn from their item, and the rest are
            // disabled; with StorageSize 120, page 3 (cells 100 to 149) shows 20 usable cells and
            // 30 disabled ones.
            for (int i = 0; (i < this.Grid.Grid.Length); i++)
            {
                // The size is read on each refresh, so a change in storage size takes effect the
                // next time a page is shown.
                if ((i <= (GameScene.Game.StorageSize - 1)))
                {
                    this.Grid.Grid[i].Enabled = true;
                    this.Grid.Grid[i].RefreshItem();
                }
                else
                {
                    this.Grid.Grid[i].Enabled = false;
                }
            }
        }

        /// <summary>
        /// Releases each child control this dialog created and nulls its field, so later callbacks
        /// see null instead of a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base dispose runs first; the IsDisposed checks below avoid disposing a control a
            // second time if it is already gone.
            base.Dispose(disposing);
            if (disposing)
            {
                if ((this.Grid != null))
                {
                    if ((this.Grid.IsDisposed == false))
                    {
                        this.Grid.Dispose();
                    }
                    this.Grid = null;
                }
                if ((this.ClearButton != null))
                {
                    if ((this.ClearButton.IsDisposed == false))
                    {
                        this.ClearButton.Dispose();
                    }
                    this.ClearButton = null;
                }
                if ((this.StorageControl != null))
                {
                    if ((this.StorageControl.IsDisposed == false))
                    {
                        this.StorageControl.Dispose();
                    }
                    this.StorageControl = null;
                }
                // Each page control is disposed and its slot cleared before the array itself is
                // dropped.
                if ((this.StoragePageControl != null))
                {
                    for (int i = 0; (i < this.StoragePageControl.Length); i++)
                    {
                        if ((this.StoragePageControl[i] != null))
                        {
                            if ((this.StoragePageControl[i].IsDisposed == false))
                            {
                                this.StoragePageControl[i].Dispose();
                            }
                            this.StoragePageControl[i] = null;
                        }
                    }
                    // With the array null, OnVisibleChanged skips its page reset on any later
                    // visibility change.
                    this.StoragePageControl = null;
                }
                if ((this.PreviousPageBtn != null))
                {
                    if ((this.PreviousPageBtn.IsDisposed == false))
                    {
                        this.PreviousPageBtn.Dispose();
                    }
                    this.PreviousPageBtn = null;
                }
                if ((this.NextPageBtn != null))
                {
                    if ((this.NextPageBtn.IsDisposed == false))
                    {
                        this.NextPageBtn.Dispose();
                    }
                    this.NextPageBtn = null;
                }
                if ((this.PageLabel != null))
                {
                    if ((this.PageLabel.IsDisposed == false))
                    {
                        this.PageLabel.Dispose();
                    }
                    this.PageLabel = null;
                }
            }
        }
    }
}
