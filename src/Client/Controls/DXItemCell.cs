// Stands in for the client's item cell: shows the item in slot Slot of ItemGrid (or its own item) as text; a tap selects it.
using Library;
using UnityEngine.UI;

namespace Client.Controls
{
    public class DXItemCell : DXControl
    {
        private ClientUserItem[] itemGrid;
        private int slot;
        private ClientUserItem item;
        private Text text;
        public GridType GridType;
        public bool FixedBorder, FixedBorderColour, ReadOnly, ShowCountLabel = true;
        public int DefaultIndex;

        public ClientUserItem[] ItemGrid
        {
            get => itemGrid;
            set { itemGrid = value; RefreshItem(); }
        }

        public int Slot
        {
            get => slot;
            set { slot = value; RefreshItem(); }
        }

        public ClientUserItem Item
        {
            get => itemGrid != null ? (slot >= 0 && slot < itemGrid.Length ? itemGrid[slot] : null) : item;
            set
            {
                if (itemGrid != null)
                {
                    if (slot >= 0 && slot < itemGrid.Length) itemGrid[slot] = value;
                }
                else item = value;
                RefreshItem();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            text = gameObject.AddComponent<Text>();
            // A tap on an item selects its cell (the storage's take-out and the bag's deposit read the selection).
            MouseClick += (o, e) => { if (Item != null && Client.Scenes.GameScene.Game != null) Client.Scenes.GameScene.Game.SelectedCell = this; };
        }

        public void RefreshItem()
        {
            if (text == null) return;
            ClientUserItem current = Item;
            text.text = current?.Info == null ? string.Empty : current.Count > 1 ? $"{current.Info.ItemName} x{current.Count}" : current.Info.ItemName;
        }

        public void MoveItem()
        {
        }
    }
}
