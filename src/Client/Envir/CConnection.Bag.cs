// The game connection's bag handlers.
using Client.Scenes;
using Library;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        // The gate's bag, slot by slot, into the bag window's grid.
        public void Process(S.InventoryItems p)
        {
            if (GameScene.Game == null) return;
            ClientUserItem[] grid = new ClientUserItem[GameScene.Game.InventoryBox.Grid.Grid.Length];
            foreach (ClientUserItem item in p.Items)
            {
                item.Info = Globals.GetItemInfo(item.InfoIndex);
                grid[item.Slot] = item;
            }
            GameScene.Game.InventoryBox.Grid.ItemGrid = grid;
        }
    }
}
