/*
 * Draws one commodity slot: a read-only, one-slot item cell with a price label over its lower
 * part. The border and background show whether the slot is selected. Setting Good fills the item
 * cell from that good's stock entries and adds the Refinable flag for equipment-like item types.
 * NPCCommodity sets Good, then overwrites the price text, and drives Selected through its own
 * SelectedCell property. When the pointer leaves the cell, the game's mouse item preview is
 * cleared.
 */
using Client.Controls;
using Client.Envir;
using Client.UserModels;
using Library;
using Library.SystemModels;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Client.Scenes.Views
{
    public sealed class NPCCommodityCell : DXControl
    {

        #region Selected

        private bool _Selected;
        /// <summary>
        /// Only an actual change reaches OnSelectedChanged and its event.
        /// </summary>
        public bool Selected
        {
            get { return _Selected; }
            set
            {
                if (_Selected == value) return;

                bool oldValue = _Selected;
                _Selected = value;

                OnSelectedChanged(oldValue, value);
            }
        }
        public event EventHandler<EventArgs> SelectedChanged;
        public void OnSelectedChanged(bool oValue, bool nValue)
        {
            // Uses the new value of Selected. The unselected colour is darker than the background
            // set in Awake, so a cell that has been deselected looks different from one that was
            // never selected.
            Border = Selected;
            BackColour = Selected ? new Color(80/255f, 80/255f, 125/255f) : new Color(16/255f, 8/255f, 8/255f);

            if (SelectedChanged != null)
                SelectedChanged.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Good

        private NPCGood _Good;
        /// <summary>
        /// A changed Good must be non-null, because OnGoodChanged reads its clientUserItems and
        /// Item. Reassigning the same good does nothing.
        /// </summary>
        public NPCGood Good
        {
            get { return _Good; }
            set
            {
                if (_Good == value) return;

                NPCGood oldValue = _Good;
                _Good = value;

                OnGoodChanged(oldValue, value);
            }
        }
        public event EventHandler<EventArgs> GoodChanged;
        public void OnGoodChanged(NPCGood oValue, NPCGood nValue)
        {
            // Each pass overwrites ItemCell.Item, so the shown item comes from the last stock
            // entry. That is the base item if the entry has no added stats, otherwise a copy of
            // the entry. An empty list leaves ItemCell.Item unchanged here.
            foreach (var item in Good.clientUserItems)
            {
                if (item.AddedStats == null || item.AddedStats.Count == 0)
                {
                    ItemCell.Item = new ClientUserItem(Good.Item, 1) { Flags = UserItemFlags.Worthless };
                }
                else ItemCell.Item = new ClientUserItem(item, 1) { Flags = UserItemFlags.Worthless };

                // The flag is OR-ed onto the copy just assigned, so Worthless is kept alongside
                // Refinable.
                switch (Good.Item.ItemType)
                {
                    case ItemType.Mount:
                    case ItemType.Mask:
                    case ItemType.Weapon:
                    case ItemType.Bow:
                    case ItemType.Helmet:
                    case ItemType.Armour:
                    case ItemType.Boots:
                    case ItemType.Poison:
                        ItemCell.Item.Flags |= UserItemFlags.Refinable;
                        break;
                }
            }
            
            // This is the base item's price. NPCCommodity replaces it with the entry's own price
            // right after assigning Good.
            PriceLabel.Text = Good.Item.Price.ToString();
            if (GoodChanged != null)
                GoodChanged.Invoke(this, EventArgs.Empty);
        }

        #endregion
        public DXItemCell ItemCell;
        public DXLabel PriceLabel;

        protected override void Awake()
        {
            base.Awake();

            gameObject.name = "NPCCommodityCell";

            DrawTexture = true;
            BackColour = new Color(25/255f, 20/255f, 0/255f);
            BorderColour = new Color(198/255f, 166/255f, 99/255f);
            Size = new Vector2Int(37, 37);

            ItemCell = DXManager.InitObject<DXItemCell>();
            ItemCell.Parent = this;
            ItemCell.Location = new Vector2Int(0, 0);
            ItemCell.FixedBorder = true;
            ItemCell.Border = true;
            ItemCell.ReadOnly = true;
            // The item cell is backed by its own one-element grid at slot 0.
            ItemCell.ItemGrid = new ClientUserItem[1];
            ItemCell.Slot = (0);
            ItemCell.FixedBorderColour = true;
            ItemCell.ShowCountLabel = false;

            PriceLabel = DXManager.InitObject<DXLabel>();
            PriceLabel.Parent = this;
            PriceLabel.AutoSize = false;
            // The label starts 20 pixels down, overlapping the lower part of the 37-pixel cell.
            PriceLabel.Location = new Vector2Int(-2, 20);
            PriceLabel.Size = new Vector2Int(40, 20);
            PriceLabel.ForeColour = Color.white;
            PriceLabel.IsControl = false;
        }

        public override void OnMouseLeave()
        {
            base.OnMouseLeave();

            // Pairs with the preview that NPCCommodity sets on MouseMove.
            GameScene.Game.MouseItem = null;
        }        

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Writes the backing fields directly, so disposal neither runs OnSelectedChanged
                // or OnGoodChanged nor raises their events.
                _Selected = false;
                SelectedChanged = null;

                _Good = null;
                GoodChanged = null;

                if (ItemCell != null)
                {
                    if (!ItemCell.IsDisposed)
                        ItemCell.Dispose();

                    ItemCell = null;
                }

                if (PriceLabel != null)
                {
                    if (!PriceLabel.IsDisposed)
                        PriceLabel.Dispose();

                    PriceLabel = null;
                }

            }
        }
    }
}
