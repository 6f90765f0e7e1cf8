// The game connection's treasure-hunt handlers.
using Client.Controls;
using Client.Models;
using Client.Scenes;
using Library;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        // Sent before the game scene is made: the hunt window builds its prize pool from these when made.
        public void Process(S.TreasureHuntInfos p)
        {
            Globals.TreasureHuntList = p.Infos;
        }

        public void Process(S.TreasureDepotItems p)
        {
            TreasureHuntDialog box = GameScene.Game?.TreasureHuntBox;
            if (box == null || box.TreasureDepot == null) return;
            ClientUserItem[] depot = new ClientUserItem[box.TreasureDepot.Length];
            foreach (ClientUserItem item in p.Items)
            {
                item.Info = Globals.GetItemInfo(item.InfoIndex);
                depot[item.Slot] = item;
            }
            box.TreasureDepot = depot;
            box.DepotGrids.ItemGrid = depot;
        }

        // A draw's outcome ends the hunt in progress: the prizes go to the record, a refusal to a message.
        public void Process(S.TreasureHuntResult p)
        {
            TreasureHuntDialog box = GameScene.Game?.TreasureHuntBox;
            if (box == null) return;
            box.TreasureHunting = false;
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            if (p.Message != null) DXMessageBox.Show(p.Message, "寻宝");
            foreach (string record in p.Records) box.ReceiveChat(record);
        }
    }
}
