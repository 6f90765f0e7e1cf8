// Part of the server stand-in: the game gate's NPCs (pages with links, shop goods) answered from the gate's data.
using System.Collections.Generic;
using System.Linq;
using Library;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed partial class GameGate
    {
        // The NPCs' object ids on the map, by their index in the world data.
        public static uint NpcObjectID(int npcIndex) => 100000u + (uint)npcIndex;

        // Each NPC's main page: say-text (`\` a new line, `<Text/@Key>` a link) and the goods it sells.
        public static readonly Dictionary<int, string> NpcPages = new Dictionary<int, string>
        {
            { 1, "欢迎光临杂货铺。\\<购买物品/@BUY>\\<离开/@EXIT>" },
            { 2, "要打造装备吗？\\<锻造/@Forge>\\<寻宝/@TreasureHunting>\\<离开/@EXIT>" },
        };
        public static readonly Dictionary<int, int[]> NpcGoods = new Dictionary<int, int[]> { { 1, new[] { 2, 3 } } };
    }

    public sealed partial class GateConnection
    {
        public int TalkingTo;

        public void Process(C.NPCButton p)
        {
            if (Character == null) return;
            if (p.Key == "@EXIT") { TalkingTo = 0; return; }
            int npc = LoginWorld.NPCs.Select(n => n.Index).FirstOrDefault(i => GameGate.NpcObjectID(i) == p.ObjectID);
            if (npc == 0) return;
            TalkingTo = npc;
            if (p.Key == "@BUY" && GameGate.NpcGoods.TryGetValue(npc, out int[] goods))
            {
                Enqueue(new S.NPCResponse { NpcIndex = npc, ObjectID = p.ObjectID, Type = NPCDialogType.Buy, IndexList = goods.ToList(), say = new List<string> { "请选择要买的物品。\\<返回/@MAIN>" } });
                // The first good's stock, as the goods window shows it.
                Enqueue(new S.ShopOneItemList { SelectIndex = goods[0], clientUserItems = Enumerable.Range(1, 3).Select(i => new ClientUserItem { Index = i, InfoIndex = goods[0], Count = i * 10 }).ToList() });
                return;
            }
            if (GameGate.NpcPages.TryGetValue(npc, out string say))
                Enqueue(new S.NPCResponse { NpcIndex = npc, ObjectID = p.ObjectID, say = new List<string> { say } });
        }

        public void Process(C.NPCClose p)
        {
            TalkingTo = 0;
        }
    }
}
