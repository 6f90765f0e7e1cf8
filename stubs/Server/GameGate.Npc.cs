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
            { 1, "欢迎光临杂货铺。\\<购买物品/@BUY>\\<购买药水/@@POTIONS>\\<仓库/@STORAGE>\\<离开/@EXIT>" },
            { 2, "要打造装备吗？\\<锻造/@Forge>\\<坐骑/@Mount>\\<离开/@EXIT>" },
        };
        public static readonly Dictionary<int, int[]> NpcGoods = new Dictionary<int, int[]> { { 1, new[] { 2, 3 } } };
    }

    public sealed partial class GateConnection
    {
        public int TalkingTo;
        public const int StorageSize = 100;
        // The storage by slot, and the bag (what was bought or taken out of storage).
        public readonly Dictionary<int, ClientUserItem> Storage = new Dictionary<int, ClientUserItem> { { 0, new ClientUserItem { Index = 2, InfoIndex = 2, Count = 20 } } };
        public readonly List<ClientUserItem> Bag = new List<ClientUserItem>();
        public readonly List<HorseType> Horses = new List<HorseType> { HorseType.褐色马, HorseType.白马 };
        // The character's worn items by equipment slot (a wooden sword to begin with), and the forge's prices.
        public readonly Dictionary<int, ClientUserItem> Equipment = new Dictionary<int, ClientUserItem> { { (int)EquipmentSlot.Weapon, new ClientUserItem { Index = 1, InfoIndex = 3, Count = 1 } } };
        public const int StrengthenCost = 1000;

        public void Process(C.NPCButton p)
        {
            if (Character == null) return;
            if (p.Key == "@EXIT") { TalkingTo = 0; return; }
            if (p.Key == "@OpenMount") { Enqueue(new S.MountStorage { Horses = Horses.ToList() }); return; }
            int npc = LoginWorld.NPCs.Select(n => n.Index).FirstOrDefault(i => GameGate.NpcObjectID(i) == p.ObjectID);
            if (npc == 0) return;
            TalkingTo = npc;
            if (p.Key == "@BUY" && GameGate.NpcGoods.TryGetValue(npc, out int[] goods))
            {
                Enqueue(new S.NPCResponse { NpcIndex = npc, ObjectID = p.ObjectID, Type = NPCDialogType.Buy, IndexList = goods.ToList(), say = new List<string> { "请选择要买的物品。\\<返回/@MAIN>\\<离开/@EXIT>" } });
                // The first good's stock, as the goods window shows it.
                Enqueue(new S.ShopOneItemList { SelectIndex = goods[0], clientUserItems = Enumerable.Range(1, 3).Select(i => new ClientUserItem { Index = i, InfoIndex = goods[0], Count = i * 10 }).ToList() });
                return;
            }
            if (p.Key == "@@POTIONS")
            {
                int count = int.Parse(new string(p.Text.Where(char.IsDigit).ToArray()));
                long cost = count * LoginWorld.Items.Find(i => i.Index == 2).Price;
                string reply = Gold < cost ? "金币不足，买" + count + "瓶需要" + cost + "金币。" : "买了" + count + "瓶金创药，剩余" + (Gold - cost) + "金币。";
                if (Gold >= cost) { Gold -= cost; Bag.Add(new ClientUserItem { InfoIndex = 2, Count = count }); }
                Enqueue(new S.NPCResponse { NpcIndex = npc, ObjectID = p.ObjectID, say = new List<string> { reply + "\\<返回/@MAIN>\\<离开/@EXIT>" } });
                return;
            }
            if (p.Key == "@STORAGE") SendStorage();
            if (p.Key == "@Forge")
                Enqueue(new S.EquipmentItems { Items = Equipment.Select(e => new ClientUserItem { Index = e.Value.Index, InfoIndex = e.Value.InfoIndex, Count = 1, Slot = e.Key, strengthenLevel = e.Value.strengthenLevel }).ToList() });
            if (GameGate.NpcPages.TryGetValue(npc, out string say))
                Enqueue(new S.NPCResponse { NpcIndex = npc, ObjectID = p.ObjectID, say = new List<string> { say } });
        }

        // The forge: what strengthening the chosen worn item costs, and strengthening it (one level for its cost in gold).
        public void Process(C.selectStrengThen p)
        {
            if (Character == null || p.GridType != GridType.Equipment || !Equipment.TryGetValue(p.Slot, out ClientUserItem item)) return;
            string name = LoginWorld.Items.Find(i => i.Index == item.InfoIndex)?.ItemName;
            Enqueue(new S.selectStrengThen
            {
                Slot = p.Slot, GridType = p.GridType, probability = 100, currentLevel = item.strengthenLevel,
                clientStrengThen = new S.ClientStrengThen { ItemIndex = item.InfoIndex, ItemName = name, GLOD = StrengthenCost * (item.strengthenLevel + 1), NeedItem = "无", HP = 5 },
            });
        }

        public void Process(C.StrengThening p)
        {
            if (Character == null || p.GridType != GridType.Equipment || !Equipment.TryGetValue(p.Slot, out ClientUserItem item)) return;
            long cost = StrengthenCost * (item.strengthenLevel + 1);
            if (Gold < cost)
            {
                Enqueue(new S.ForgeResult { Message = "金币不足，需要" + cost + "金币。", Gold = Gold });
                return;
            }
            Gold -= cost;
            item.strengthenLevel++;
            Enqueue(new S.UpdateItem { Slot = p.Slot, Grid = p.GridType, Item = new ClientUserItem { Index = item.Index, InfoIndex = item.InfoIndex, Count = 1, Slot = p.Slot, strengthenLevel = item.strengthenLevel } });
            Enqueue(new S.ForgeResult { Success = true, Message = "强化成功，当前等级+" + item.strengthenLevel + "。", Gold = Gold });
            Process(new C.selectStrengThen { GridType = p.GridType, Slot = p.Slot });
        }

        private void SendStorage()
        {
            Enqueue(new S.StorageItems { Size = StorageSize, Items = Storage.Select(e => new ClientUserItem { Index = e.Value.Index, InfoIndex = e.Value.InfoIndex, Count = e.Value.Count, Slot = e.Key }).ToList() });
        }

        // Taking an item out of storage puts it in the bag.
        public void Process(C.BackPackItems p)
        {
            if (Character == null || !Storage.TryGetValue(p.Index, out ClientUserItem item)) return;
            Storage.Remove(p.Index);
            Bag.Add(item);
            SendStorage();
        }

        public void Process(C.NPCClose p)
        {
            TalkingTo = 0;
        }
    }
}
