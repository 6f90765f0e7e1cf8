/*
 * Shows one NPC good's stock entries as a grid of cells, ten per page, and lets the player pick an
 * entry and buy it. UpdateCommoditys is the one method that disposes the old cells and builds new
 * ones. The paging buttons and the buy button only adjust pageindex or trigger the purchase. They
 * then call UpdateCommoditys through GameScene.Game.NPCCommodityBox, passing the good held by the
 * first cell. Clicking a cell records the entry's Index and its position in the full list, then
 * makes that cell the SelectedCell. The SelectedCell setter keeps at most one cell highlighted.
 */
using Client.Controls;
using Client.Envir;
using Client.UserModels;
using Library;
using Library.SystemModels;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Client.Scenes.Views
{
    public class NPCCommodity : DXWindow
    {
        #region SelectedCell

        private NPCCommodityCell _SelectedCell;
        /// <summary>
        /// Only a real change reaches OnSelectedCellChanged, with both the previous and the new
        /// cell. Assigning the same cell again does nothing and raises no event.
        /// </summary>
        public NPCCommodityCell SelectedCell
        {
            get { return _SelectedCell; }
            set
            {
                if (_SelectedCell == value) return;

                NPCCommodityCell oldValue = _SelectedCell;
                _SelectedCell = value;

                OnSelectedCellChanged(oldValue, value);
            }
        }
        public event EventHandler<EventArgs> SelectedCellChanged;
        /// <summary>
        /// Removes the highlight from the previous cell before highlighting the new one, so either
        /// argument may be null. For example, assigning null after a purchase only removes the
        /// highlight.
        /// </summary>
        public void OnSelectedCellChanged(NPCCommodityCell oValue, NPCCommodityCell nValue)
        {
            if (oValue != null)
                oValue.Selected = false;

            if (nValue != null)
                nValue.Selected = true;

            if (SelectedCellChanged != null)
                SelectedCellChanged.Invoke(this, EventArgs.Empty);
        }

        #endregion

        public override WindowType Type
        {
            get { return WindowType.GuildMemberBox; }
        }
        public override bool CustomSize
        {
            get { return false; }
        }
        public override bool AutomaticVisiblity
        {
            get { return false; }
        }
        public DXControl ClientPanel;
        public List<NPCCommodityCell> Cells = new List<NPCCommodityCell>();
        /// <summary>
        /// One-based page number. UpdateCommoditys clamps it to the range 1..totalPages, so the
        /// paging buttons can push it past either end without harm.
        /// </summary>
        public int pageindex = 1;
        /// <summary>
        /// Position of the clicked entry within the good's whole clientUserItems list, not within
        /// the current page.
        /// </summary>
        public int goodsindex;
        /// <summary>
        /// Index value of the last clicked entry, set by the cell click handler.
        /// </summary>
        public int Indexes;
        public DXButton PPageBtn, NPageBtn, BuyBtn;

        protected override void Awake()
        {
            base.Awake();
            gameObject.name = "NPCCommodity";

            SetClientSize(new Vector2Int(180, 180));
            TitleLabel.Text = "商品数：0";
            TitleLabel.ForeColour = Color.white;

            ClientPanel = DXManager.InitObject<DXControl>();
            ClientPanel.Parent = this;
            ClientPanel.Size = ClientArea.Size;
            ClientPanel.Location = ClientArea.Location;
            ClientPanel.PassThrough = true;

            PPageBtn = DXManager.InitObject<DXButton>();
            // The three buttons share the row at y 180 and are laid out left to right.
            PPageBtn.Location = new Vector2Int(10, 180);
            PPageBtn.Size = new Vector2Int(55, DXControl.DefaultHeight);
            PPageBtn.Parent = this;
            PPageBtn.Label.Text = "上一页";
            PPageBtn.ButtonType = ButtonType.Default;
            PPageBtn.MouseClick += PPageBtn_MouseClick;

            BuyBtn = DXManager.InitObject<DXButton>();
            BuyBtn.Location = new Vector2Int(75, 180);
            BuyBtn.Size = new Vector2Int(40, DXControl.DefaultHeight);
            BuyBtn.Parent = this;
            BuyBtn.Label.Text = "购买";
            BuyBtn.ButtonType = ButtonType.Default;
            BuyBtn.MouseClick += BuyBtn_MouseClick;

            NPageBtn = DXManager.InitObject<DXButton>();
            NPageBtn.Location = new Vector2Int(130, 180);
            NPageBtn.Size = new Vector2Int(55, DXControl.DefaultHeight);
            NPageBtn.Parent = this;
            NPageBtn.Label.Text = "下一页";
            NPageBtn.ButtonType = ButtonType.Default;
            NPageBtn.MouseClick += NPageBtn_MouseClick;
        }

        private void PPageBtn_MouseClick(object sender, PointerEventData e)
        {
            // With no cells shown there is no good to rebuild from, because the rebuild reads
            // Cells[0].Good.
            if (Cells.Count == 0) return;
            // No lower bound is checked here; UpdateCommoditys pulls a value below 1 back to 1.
            pageindex--;
            GameScene.Game.NPCCommodityBox.UpdateCommoditys(Cells[0].Good);
        }

        private void BuyBtn_MouseClick(object sender, PointerEventData e)
        {
            // A purchase needs a selected cell. Afterwards the page is rebuilt from the same good
            // and the selection is cleared.
            if (SelectedCell != null)
            {
                GameScene.Game.NPCGoodsBox.Buy();
                GameScene.Game.NPCCommodityBox.UpdateCommoditys(Cells[0].Good);
                SelectedCell = null;
            }
        }

        private void NPageBtn_MouseClick(object sender, PointerEventData e)
        {
            if (Cells.Count == 0) return;
            // No upper bound is checked here; UpdateCommoditys clamps the value to the last page.
            pageindex++;
            GameScene.Game.NPCCommodityBox.UpdateCommoditys(Cells[0].Good);
        }

        /// <summary>
        /// Rebuilds the grid for goods in three steps. It disposes the current cells, clamps
        /// pageindex, then creates one cell for each entry on the current page.
        /// </summary>
        public void UpdateCommoditys(NPCGood goods)
        {
            List<ClientUserItem> items = new List<ClientUserItem>();

            int cellsPerPage = 10;

            foreach (NPCCommodityCell cell in Cells)
            {
                // If the existing cells held a different item, the grid returns to the first page.
                // A page flip or a purchase on the same good keeps the current page.
                if (goods.Item != cell.Good.Item)
                {
                    pageindex = 1;
                }

                cell.Dispose();
            }

            Cells.Clear();

            // The title counts every stock entry of the good, not only those on this page.
            TitleLabel.Text = String.Format("商品数：{0}", goods.clientUserItems.Count);

            int x = 0;
            int y = 0;
            int pageItems = goods.clientUserItems.Count;

            items.Clear();
            if (pageindex <= 1)
                pageindex = 1;
            // Ceiling division. For example, 23 entries give (23 + 9) / 10 = 3 pages.
            int totalPages = (pageItems + cellsPerPage - 1) / cellsPerPage;
            if (pageindex >= totalPages)
                pageindex = totalPages;


            // With 23 entries, page 3 skips 20 and takes the last 3.
            items = goods.clientUserItems.Skip((pageindex - 1) * cellsPerPage).Take(cellsPerPage).ToList();
            var num = 1;
            foreach (var item in items)
            {
                NPCCommodityCell cell = DXManager.InitObject<NPCCommodityCell>();
                cell.Parent = ClientPanel;
                cell.Good = goods;
                cell.Location = new Vector2Int(x, y);
                // Overwrites the price that the Good setter wrote on the line above, so the label
                // shows this entry's own Info.Price.
                cell.PriceLabel.Text = item.Info.Price.ToString();
                // Each closure captures the item and cell of its own iteration, so a click selects
                // the matching entry. goodsindex is taken from the whole list, not from the page.
                cell.ItemCell.MouseClick += (o, e) => { Indexes = item.Index; goodsindex = goods.clientUserItems.IndexOf(item); SelectedCell = cell; };
                cell.ItemCell.MouseMove += (o, e) => 
                {
                             
                // Plain stock, meaning no added stats and level 0, is previewed as a fresh copy of
                // the good's base item. Any other entry is previewed as a copy of itself. The
                // cell's OnMouseLeave clears the preview.
                if ((item.AddedStats == null || item.AddedStats.Count == 0) && item.Level == 0)
                    {
                        GameScene.Game.MouseItem = new ClientUserItem(goods.Item, 1) { Flags = UserItemFlags.None };
                    }
                    else GameScene.Game.MouseItem = new ClientUserItem(item, 1) { Flags = UserItemFlags.None };
                           
                };
                Cells.Add(cell);

                // Cells step 47 pixels to the right. After every fourth cell the row moves 40 down
                // and x resets, so a ten-entry page fills rows of 4, 4 and 2.
                x = x + 47;
                if (num%4 == 0)
                {
                    y += 40;
                    x = 0;
                }

                num++;
            }
        }        

        protected override void Dispose(bool disposing)
        {
            // SelectedCell is cleared before the handlers are dropped, so subscribers still
            // receive the final deselection.
            base.Dispose(disposing);

            if (disposing)
            {
                SelectedCell = null;
                SelectedCellChanged = null;

                if (ClientPanel != null)
                {
                    if (!ClientPanel.IsDisposed)
                        ClientPanel.Dispose();

                    ClientPanel = null;
                }

                if (PPageBtn != null)
                {
                    if (!PPageBtn.IsDisposed)
                        PPageBtn.Dispose();

                    PPageBtn = null;
                }

                if (BuyBtn != null)
                {
                    if (!BuyBtn.IsDisposed)
                        BuyBtn.Dispose();

                    BuyBtn = null;
                }

                if (NPageBtn != null)
                {
                    if (!NPageBtn.IsDisposed)
                        NPageBtn.Dispose();

                    NPageBtn = null;
                }

                if (Cells != null)
                {
                    for (int i = 0; i < Cells.Count; i++)
                    {
                        if (Cells[i] != null)
                        {
                            if (!Cells[i].IsDisposed)
                                Cells[i].Dispose();

                            Cells[i] = null;
                        }
                    }

                    Cells.Clear();
                    Cells = null;
                }
            }
        }
    }
}
