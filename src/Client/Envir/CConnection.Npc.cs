// Part of the game-gate connection: NPC pages and shop goods go to the NPC dialog.
using Client.Scenes;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        public void Process(S.NPCResponse p)
        {
            GameScene.Game?.NPCBox?.Response(p);
        }

        public void Process(S.ShopAllItemClass p)
        {
            GameScene.Game?.NPCBox?.Response(p);
        }

        public void Process(S.ShopOneItemList p)
        {
            GameScene.Game?.NPCBox?.Response(p);
        }
    }
}
