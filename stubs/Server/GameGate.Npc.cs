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
                SendStock(goods[0]);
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

        // Re-rolling a worn item's added stats: each roll costs gold (more per locked stat); the new roll replaces the old on request.
        public const int WashCost = 500, LockCost = 200;
        public readonly Dictionary<int, List<ClientUserItemStat>> WashStats = new Dictionary<int, List<ClientUserItemStat>>
        {
            { (int)EquipmentSlot.Weapon, new List<ClientUserItemStat> { new ClientUserItemStat { Stat = Stat.HP, Amount = 10 }, new ClientUserItemStat { Stat = Stat.MP, Amount = 5 } } },
        };
        private readonly Dictionary<int, List<ClientUserItemStat>> washRolls = new Dictionary<int, List<ClientUserItemStat>>();
        private readonly HashSet<int> washLocks = new HashSet<int>();
        private int rollCount;

        public void Process(C.WashingRefining p)
        {
            if (Character == null || p.GridType != GridType.Equipment || !Equipment.TryGetValue(p.Slot, out ClientUserItem item) || !WashStats.TryGetValue(p.Slot, out List<ClientUserItemStat> stats)) return;
            if (p.OperationType == 1)
            {
                int cost = WashCost + LockCost * washLocks.Count;
                if (Gold < cost)
                {
                    Enqueue(new S.ForgeResult { Message = "金币不足，需要" + cost + "金币。", Gold = Gold });
                    return;
                }
                Gold -= cost;
                rollCount++;
                washRolls[p.Slot] = stats.Select((s, i) => new ClientUserItemStat { Stat = s.Stat, Amount = washLocks.Contains(i) ? s.Amount : (s.Amount * 7 + rollCount * 3) % 20 + 1 }).ToList();
                Enqueue(new S.ForgeResult { Success = true, Message = "洗练完成。", Gold = Gold });
            }
            if (p.OperationType == 2 && washRolls.TryGetValue(p.Slot, out List<ClientUserItemStat> roll))
            {
                WashStats[p.Slot] = stats = roll;
                washRolls.Remove(p.Slot);
            }
            washRolls.TryGetValue(p.Slot, out List<ClientUserItemStat> rolled);
            Enqueue(new S.SelectWashItem
            {
                InfoIndex = item.InfoIndex, Slot = p.Slot, Type = p.GridType, ItemName = LoginWorld.Items.Find(i => i.Index == item.InfoIndex)?.ItemName,
                needGlod = WashCost, lockGold = LockCost * washLocks.Count, OldAddedStats = stats, NewAddedStats = rolled ?? new List<ClientUserItemStat>(), LockStatList = washLocks.ToList(),
            });
        }

        public void Process(C.LockUp p)
        {
            if (Character == null) return;
            if (p.Lock) washLocks.Add(p.lockindex); else washLocks.Remove(p.lockindex);
            Process(new C.WashingRefining { GridType = p.type, Slot = p.solt });
        }

        // Recasting a worn item: a recast charm and gold draw its gem sockets anew (the next kinds in turn); inlaid gems are lost.
        public const int RecastCost = 2000;
        public int RecastCharms;
        private static readonly string[] socketKinds = { "HEALTH", "AC", "MR", "DC", "MC", "SC", "ACCURACY", "AGILITY" };
        public readonly Dictionary<int, string> Sockets = new Dictionary<int, string> { { (int)EquipmentSlot.Weapon, "HEALTH,AC,None,None,None" } };
        private int recasts;

        public void Process(C.ItemRecast p)
        {
            if (Character == null || p.GridType != GridType.Equipment || !Equipment.TryGetValue(p.Slot, out ClientUserItem item) || !Sockets.ContainsKey(p.Slot)) return;
            if (p.OperationType == 1)
            {
                if (RecastCharms < 1 || Gold < RecastCost)
                {
                    Enqueue(new S.ForgeResult { Message = RecastCharms < 1 ? "重铸符不足。" : "金币不足，需要" + RecastCost + "金币。", Gold = Gold });
                    return;
                }
                RecastCharms--;
                Gold -= RecastCost;
                recasts++;
                Sockets[p.Slot] = string.Join(",", Enumerable.Range(0, 5).Select(i => i < 3 ? socketKinds[(recasts * 3 + i) % socketKinds.Length] : "None"));
                Enqueue(new S.ForgeResult { Success = true, Message = "重铸成功。", Gold = Gold });
            }
            Enqueue(new S.selectRecast
            {
                InfoIndex = item.InfoIndex, Slot = p.Slot, Type = p.GridType, currentItem = new ClientUserItem { Index = item.Index, InfoIndex = item.InfoIndex, strengthenLevel = item.strengthenLevel },
                FuImage = 1, FuName = "重铸符", FuSum = RecastCharms, useFuNum = 1, recastGlod = RecastCost, openTypeStr = Sockets[p.Slot],
            });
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

        // Each good's stock (three lots to begin with), as the goods window shows it; buying a lot moves it to the bag for its price.
        private readonly Dictionary<int, List<ClientUserItem>> stock = new Dictionary<int, List<ClientUserItem>>();
        private List<ClientUserItem> Stock(int good)
        {
            if (!stock.TryGetValue(good, out List<ClientUserItem> items))
                stock[good] = items = Enumerable.Range(1, 3).Select(i => new ClientUserItem { Index = i, InfoIndex = good, Count = i * 10 }).ToList();
            return items;
        }

        private void SendStock(int good)
        {
            Enqueue(new S.ShopOneItemList { SelectIndex = good, clientUserItems = Stock(good).Select(i => new ClientUserItem { Index = i.Index, InfoIndex = i.InfoIndex, Count = i.Count }).ToList() });
        }

        public void Process(C.BuyGood p)
        {
            if (Character == null || !GameGate.NpcGoods.TryGetValue(TalkingTo, out int[] goods) || !goods.Contains(p.GoodIndex)) return;
            ClientUserItem item = Stock(p.GoodIndex).Find(i => i.Index == p.ItemIndex);
            if (item == null) return;
            ClientItemInfo info = LoginWorld.Items.Find(i => i.Index == item.InfoIndex);
            if (Gold < info.Price)
                Enqueue(new S.GoodBought { Message = "金币不足，" + info.ItemName + "需要" + info.Price + "金币。", Gold = Gold });
            else
            {
                Gold -= info.Price;
                Stock(p.GoodIndex).Remove(item);
                Bag.Add(item);
                Enqueue(new S.GoodBought { Message = "买了" + info.ItemName + " x" + item.Count + "，剩余" + Gold + "金币。", Gold = Gold });
            }
            SendStock(p.GoodIndex);
        }

        public void Process(C.NPCClose p)
        {
            TalkingTo = 0;
        }
    }
}
