// Stands in for the client's list box: its DXListBoxItem children, one of them selected.
using System;
using System.Collections.Generic;

namespace Client.Controls
{
    /// <summary>
    /// Keeps its items in the order they were parented, stacks them DefaultHeight apart, and tracks
    /// at most one selection.
    /// </summary>
    public class DXListBox : DXControl
    {
        private DXListBoxItem selectedItem;
        public List<DXListBoxItem> Items = new List<DXListBoxItem>();

        public event EventHandler<EventArgs> SelectedItemChanged;

        public DXListBoxItem SelectedItem
        {
            get => selectedItem;
            set
            {
                // Reselecting the current item does nothing, so SelectedItemChanged fires only on
                // a real change; every item's Selected flag is updated before it fires.
                if (selectedItem == value) return;
                selectedItem = value;
                foreach (DXListBoxItem item in Items) item.Selected = item == value;
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Picks the first item whose Item is equal to value under object.Equals. If none matches,
        /// the selection is cleared.
        /// </summary>
        public void SelectItem(object value)
        {
            foreach (DXListBoxItem item in Items)
                if (Equals(item.Item, value))
                {
                    SelectedItem = item;
                    return;
                }
            SelectedItem = null;
        }

        internal void AddItem(DXListBoxItem item)
        {
            // Position comes from the count before adding, so the third item sits at
            // 2*DefaultHeight; removing an item does not restack the rest.
            item.Location = new UnityEngine.Vector2Int(0, Items.Count * DefaultHeight);
            Items.Add(item);
        }

        internal void RemoveItem(DXListBoxItem item)
        {
            Items.Remove(item);
            // Removing the selected item clears the selection, which raises SelectedItemChanged.
            if (selectedItem == item) SelectedItem = null;
        }
    }
}
