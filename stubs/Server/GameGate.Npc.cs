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
            { 1, "欢迎光临杂货铺。\\<购买物品/@BUY>\\<购买药水/@@POTIONS>\\<仓库/@STORAGE>\\<红包/@RedEnvelopes>\\<宠物/@Pet>\\<离开/@EXIT>" },
            { 2, "要打造装备吗？\\<锻造/@Forge>\\<坐骑/@Mount>\\<离开/@EXIT>" },
            { 3, "行会事务请找我。\\<创建行会/@FoundGuild>\\<加入行会/@JoinGuild>\\<帮助/@HELP:URL:help.example/guild.html>\\<离开/@EXIT>" },
        };
        // The smith's synthesis recipes, by their place in the list.
        public static readonly List<S.Synthesis> Recipes = new List<S.Synthesis>
        {
            new S.Synthesis
            {
                EquidItem = 66, illustrate = "木剑加三块黑铁矿与2000金币合成青铜剑。\\每张幸运符加成功率10%，最多5张。",
                Material = new List<stuff>
                {
                    new stuff { itemId = 3, MinNumber = 1, MaxNumber = 1, ColumnSize = 0 },
                    new stuff { itemId = 64, MinNumber = 0, MaxNumber = 5, MinRate = 10, ColumnSize = 1 },
                    new stuff { itemId = 65, MinNumber = 3, MaxNumber = 3, ColumnSize = 2 },
                },
            },
        };
        public static readonly Dictionary<int, int[]> NpcGoods = new Dictionary<int, int[]> { { 1, new[] { 2, 3, 40 } } };
        // Each horse's stats as the mount window reads them.
        public static readonly Dictionary<HorseType, Dictionary<string, int>> HorseStats = new Dictionary<HorseType, Dictionary<string, int>>
        {
            { HorseType.褐色马, new Dictionary<string, int> { { "MinDC", 1 }, { "MaxDC", 3 }, { "Comfort", 5 }, { "BagWeight", 50 } } },
            { HorseType.白马, new Dictionary<string, int> { { "MinSC", 2 }, { "MaxSC", 4 }, { "Comfort", 8 }, { "BagWeight", 80 } } },
        };
        // The recast charm (an item) and the stat one level of strengthening adds.
        public const int RecastCharm = 67, StrengthenStat = 2;
        // Items the gate puts in a bag are numbered from 2000 on, across entries.
        public int NextItem;
    }

    public sealed partial class GateConnection
    {
        public int TalkingTo;
        public const int StorageSize = 100;
        // The storage by slot, and the horses owned (the first is ridden).
        public readonly Dictionary<int, ClientUserItem> Storage = new Dictionary<int, ClientUserItem> { { 0, new ClientUserItem { Index = 2, InfoIndex = 2, Count = 20 } } };
        public readonly List<HorseType> Horses = new List<HorseType> { HorseType.褐色马, HorseType.白马 };
        // The character's worn items by equipment slot (a wooden sword and a helmet to begin with), and the forge's prices.
        public readonly Dictionary<int, ClientUserItem> Equipment = new Dictionary<int, ClientUserItem>
        {
            { (int)EquipmentSlot.Weapon, new ClientUserItem { Index = 1, InfoIndex = 3, Count = 1 } }, { (int)EquipmentSlot.Helmet, new ClientUserItem { Index = 5, InfoIndex = 701, Count = 1 } },
        };
        public const int StrengthenCost = 1000;

        public void Process(C.NPCButton p)
        {
            if (Character == null) return;
            if (p.Key == "@EXIT") { TalkingTo = 0; return; }
            if (p.Key == GameGate.DailyRankingKey) { SendHonourChart(); return; }
            if (p.Key == "@OpenMount") { Enqueue(new S.MountStorage { Horses = Horses.ToList() }); return; }
            if (p.Key == "@_EQUPSYNTHESIS") { Enqueue(new S.EquipSynthesis { UserItemList = GameGate.Recipes.Select(r => r.EquidItem).ToList() }); return; }
            if (p.Key.StartsWith("@_SELECTSYNTHESIS?"))
            {
                if (int.TryParse(p.Key.Substring(18), out int recipe) && recipe >= 0 && recipe < GameGate.Recipes.Count) Enqueue(GameGate.Recipes[recipe]);
                return;
            }
            int npc = LoginWorld.NPCs.Select(n => n.Index).FirstOrDefault(i => GameGate.NpcObjectID(i) == p.ObjectID);
            if (npc == 0) return;
            TalkingTo = npc;
            TalkedTo(p);
            if (GuildPage(npc, p)) return;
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
                if (Gold >= cost) { Gold -= cost; AddToBag(2, count); SendInventory(); }
                Enqueue(new S.GoodBought { Message = reply, Gold = Gold });
                return;
            }
            if (p.Key == "@STORAGE") SendStorage();
            if (p.Key == "@Mount") Enqueue(new S.MountInformation { Horse = Horses[0], Stats = GameGate.HorseStats[Horses[0]] });
            if (p.Key == "@Pet" && Gate.PickUpSettings.TryGetValue(Character.CharacterName, out C.PickUpSet ticks)) Enqueue(new S.PickUpSettings { Set = ticks });
            if (p.Key == "@Forge")
                Enqueue(new S.EquipmentItems { Items = Equipment.Select(e => new ClientUserItem { Index = e.Value.Index, InfoIndex = e.Value.InfoIndex, Count = 1, Slot = e.Key, strengthenLevel = e.Value.strengthenLevel, AddedStats = e.Value.AddedStats }).ToList() });
            if (GameGate.NpcPages.TryGetValue(npc, out string say))
                Enqueue(new S.NPCResponse { NpcIndex = npc, ObjectID = p.ObjectID, say = new List<string> { say } });
        }

        // The forge: what strengthening the chosen worn item costs and adds, and strengthening it (one level for its cost in gold:
        // a weapon gains attack, the rest defence).
        private static Stat StrengthenedStat(ClientUserItem item) => ItemInfo(item.InfoIndex).ItemType == ItemType.Weapon ? Stat.MaxDC : Stat.MaxAC;

        public void Process(C.selectStrengThen p)
        {
            if (Character == null || p.GridType != GridType.Equipment || !Equipment.TryGetValue(p.Slot, out ClientUserItem item)) return;
            string name = LoginWorld.Items.Find(i => i.Index == item.InfoIndex)?.ItemName;
            bool weapon = StrengthenedStat(item) == Stat.MaxDC;
            Enqueue(new S.selectStrengThen
            {
                Slot = p.Slot, GridType = p.GridType, probability = 100, currentLevel = item.strengthenLevel,
                clientStrengThen = new S.ClientStrengThen { ItemIndex = item.InfoIndex, ItemName = name, GLOD = StrengthenCost * (item.strengthenLevel + 1), NeedItem = "无",
                    DC = weapon ? GameGate.StrengthenStat : 0, AC = weapon ? 0 : GameGate.StrengthenStat },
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
            item.AddedStats[StrengthenedStat(item)] += GameGate.StrengthenStat;
            Enqueue(new S.UpdateItem { Slot = p.Slot, Grid = p.GridType, Item = new ClientUserItem { Index = item.Index, InfoIndex = item.InfoIndex, Count = 1, Slot = p.Slot, strengthenLevel = item.strengthenLevel, AddedStats = item.AddedStats } });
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

        // Recasting a worn item: a recast charm from the bag and gold draw its gem sockets anew (the next kinds in turn); inlaid gems are lost.
        public const int RecastCost = 2000;
        private int RecastCharms => (int)Inventory.Where(i => i != null && i.InfoIndex == GameGate.RecastCharm).Sum(i => i.Count);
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
                TakeFromBag(System.Array.FindIndex(Inventory, i => i != null && i.InfoIndex == GameGate.RecastCharm), 1);
                SendInventory();
                Gold -= RecastCost;
                recasts++;
                Sockets[p.Slot] = string.Join(",", Enumerable.Range(0, 5).Select(i => i < 3 ? socketKinds[(recasts * 3 + i) % socketKinds.Length] : "None"));
                Stones.Remove(p.Slot);
                Enqueue(new S.ForgeResult { Success = true, Message = "重铸成功。", Gold = Gold });
            }
            Enqueue(new S.selectRecast
            {
                InfoIndex = item.InfoIndex, Slot = p.Slot, Type = p.GridType, currentItem = new ClientUserItem { Index = item.Index, InfoIndex = item.InfoIndex, strengthenLevel = item.strengthenLevel },
                FuImage = 1, FuName = "重铸符", FuSum = RecastCharms, useFuNum = 1, recastGlod = RecastCost, openTypeStr = Sockets[p.Slot],
            });
        }

        // The forge's gems and materials, put in the bag's last slots on entry (once per character).
        public void EnterForge()
        {
            ClientUserItem[] bag = Inventory;
            if (bag.Any(i => i != null && i.Index >= 1000)) return;
            int[][] gifts = { new[] { 60, 5 }, new[] { 62, 2 }, new[] { 63, 1 }, new[] { 64, 5 }, new[] { 65, 3 }, new[] { 3, 1 }, new[] { GameGate.RecastCharm, 1 } };
            for (int i = 0; i < gifts.Length; i++)
                bag[30 + i] = new ClientUserItem { Index = 1000 + i, InfoIndex = gifts[i][0], Count = gifts[i][1] };
        }

        private static ClientItemInfo ItemInfo(int infoIndex) => LoginWorld.Items.Find(i => i.Index == infoIndex);

        // Takes count from a bag slot (emptying it when none is left); adds to a stack of the same item or the first free slot.
        private void TakeFromBag(int slot, long count)
        {
            if ((Inventory[slot].Count -= count) <= 0) Inventory[slot] = null;
        }

        private void AddToBag(int infoIndex, long count)
        {
            ClientUserItem[] bag = Inventory;
            ClientUserItem stack = ItemInfo(infoIndex).StackSize > 1 ? bag.FirstOrDefault(i => i != null && i.InfoIndex == infoIndex) : null;
            if (stack != null) { stack.Count += count; return; }
            int free = System.Array.IndexOf(bag, null);
            bag[free] = new ClientUserItem { Index = 2000 + Gate.NextItem++, InfoIndex = infoIndex, Count = count };
        }

        // Gem compose: three gems of a kind and gold make one of the next kind.
        public const int GemsPerCompose = 3;

        public void Process(C.selectGem p)
        {
            if (Character == null || p.GridType != GridType.Inventory || p.Slot < 0 || p.Slot >= GameGate.InventorySize || Inventory[p.Slot] == null) return;
            ClientUserItem gem = Inventory[p.Slot];
            Enqueue(new S.selectGem { Slot = p.Slot, Type = p.GridType, gemItem = new ClientUserItem { Index = gem.Index, InfoIndex = gem.InfoIndex, Count = System.Math.Min(gem.Count, GemsPerCompose) } });
        }

        public void Process(C.MakeUpGem p)
        {
            if (Character == null || p.Link == null) return;
            ClientUserItem gem = p.Link.GridType == GridType.Inventory && p.Link.Slot >= 0 && p.Link.Slot < GameGate.InventorySize ? Inventory[p.Link.Slot] : null;
            ClientItemInfo info = gem == null ? null : ItemInfo(gem.InfoIndex);
            ClientItemInfo next = info == null ? null : LoginWorld.Items.Find(i => i.ItemName == info.nextName);
            string refusal = info == null ? "请先选择要合成的宝石。" : next == null ? info.ItemName + "不能再合成。"
                : gem.Count < GemsPerCompose || p.Link.Count < GemsPerCompose ? "宝石不足，合成需要" + GemsPerCompose + "颗" + info.ItemName + "。"
                : Gold < info.composeGlod ? "金币不足，需要" + info.composeGlod + "金币。" : null;
            if (refusal != null)
            {
                Enqueue(new S.ForgeResult { Message = refusal, Gold = Gold });
                return;
            }
            Gold -= info.composeGlod;
            TakeFromBag(p.Link.Slot, GemsPerCompose);
            AddToBag(next.Index, 1);
            SendInventory();
            Enqueue(new S.ForgeResult { Success = true, Message = "合成成功，获得" + next.ItemName + "。", Gold = Gold });
            if (Inventory[p.Link.Slot] != null) Process(new C.selectGem { GridType = GridType.Inventory, Slot = p.Link.Slot });
        }

        // One touch: every stack of three or more gems with a next kind is composed, as long as the gold lasts.
        public void Process(C.OneTouch p)
        {
            if (Character == null) return;
            int made = 0;
            for (int slot = 0; slot < GameGate.InventorySize; slot++)
            {
                ClientUserItem gem = Inventory[slot];
                ClientItemInfo info = gem == null ? null : ItemInfo(gem.InfoIndex);
                ClientItemInfo next = info?.ItemType != ItemType.Gem ? null : LoginWorld.Items.Find(i => i.ItemName == info.nextName);
                if (next == null || gem.Count < GemsPerCompose || Gold < info.composeGlod) continue;
                Gold -= info.composeGlod;
                TakeFromBag(slot, GemsPerCompose);
                AddToBag(next.Index, 1);
                made++;
                slot = -1;
            }
            if (made > 0) SendInventory();
            Enqueue(new S.ForgeResult { Success = made > 0, Message = made > 0 ? "一键合成" + made + "次。" : "没有可合成的宝石或金币不足。", Gold = Gold });
        }

        // Gem inlay: the worn item's sockets (as recast draws them) hold gems of their kind; a drill opens a closed socket,
        // taking a gem out costs gold and puts it back in the bag.
        public readonly Dictionary<int, ClientUserItem[]> Stones = new Dictionary<int, ClientUserItem[]>();
        private static readonly Dictionary<string, Stat> socketStats = new Dictionary<string, Stat>
        {
            { "HEALTH", Stat.MaxHP }, { "MANA", Stat.MaxMana }, { "AC", Stat.MaxAC }, { "MR", Stat.MaxMR }, { "DC", Stat.MaxDC },
            { "MC", Stat.MaxMC }, { "SC", Stat.MaxSC }, { "ACCURACY", Stat.Accuracy }, { "AGILITY", Stat.Agility },
        };

        private ClientUserItem[] StonesOf(int slot)
        {
            if (!Stones.TryGetValue(slot, out ClientUserItem[] stones)) Stones[slot] = stones = new ClientUserItem[5];
            return stones;
        }

        private void SendGemInlay(int slot, string gemType)
        {
            ClientUserItem item = Equipment[slot];
            Enqueue(new S.SelectGemInlayItem
            {
                InfoIndex = item.InfoIndex, Slot = slot, Type = GridType.Equipment, Item = new ClientUserItem { Index = item.Index, InfoIndex = item.InfoIndex, strengthenLevel = item.strengthenLevel },
                openTypeStr = Sockets[slot], gemType = gemType, stoneItems = StonesOf(slot).Where(g => g != null).Select(g => new ClientUserItem { InfoIndex = g.InfoIndex, Slot = g.Slot, Count = 1, AddStatValue = g.AddStatValue }).ToList(),
            });
        }

        public void Process(C.selectGemInlay p)
        {
            if (Character == null || p.GridType != GridType.Equipment || !Equipment.ContainsKey(p.Slot) || !Sockets.ContainsKey(p.Slot)) return;
            SendGemInlay(p.Slot, "None");
        }

        public void Process(C.openHole p)
        {
            if (Character == null || p.GridType != GridType.Equipment || !Equipment.ContainsKey(p.Slot) || !Sockets.ContainsKey(p.Slot)) return;
            string[] sockets = Sockets[p.Slot].Split(',');
            ClientUserItem used = p.useItemSlot >= 0 && p.useItemSlot < GameGate.InventorySize ? Inventory[p.useItemSlot] : null;
            ClientItemInfo info = used == null ? null : ItemInfo(used.InfoIndex);
            if (p.openSlot < 0 || p.openSlot >= sockets.Length || info == null || info.ItemName != p.useItemName) return;
            ClientUserItem[] stones = StonesOf(p.Slot);
            string message;
            if (p.OperationType == 0)
            {
                if (info.ItemType != ItemType.OpenHole || sockets[p.openSlot] != "None") return;
                sockets[p.openSlot] = socketKinds[(p.openSlot + 1) % socketKinds.Length];
                Sockets[p.Slot] = string.Join(",", sockets);
                message = "打孔成功，开出" + sockets[p.openSlot] + "孔。";
            }
            else
            {
                if (info.ItemType != ItemType.Gem || !socketStats.TryGetValue(sockets[p.openSlot], out Stat stat) || stones[p.openSlot] != null) return;
                if (!info.stats.Values.ContainsKey(stat))
                {
                    Enqueue(new S.ForgeResult { Message = info.ItemName + "不能镶嵌在这个孔。", Gold = Gold });
                    return;
                }
                stones[p.openSlot] = new ClientUserItem { InfoIndex = info.Index, Slot = p.openSlot, AddStatValue = info.stats.Values[stat] };
                message = "镶嵌成功。";
            }
            TakeFromBag(p.useItemSlot, 1);
            SendInventory();
            Enqueue(new S.ForgeResult { Success = true, Message = message, Gold = Gold });
            SendGemInlay(p.Slot, sockets[p.openSlot]);
        }

        public void Process(C.removeGem p)
        {
            if (Character == null || p.GridType != GridType.Equipment || !Equipment.ContainsKey(p.Slot) || p.holeSlot < 0 || p.holeSlot >= 5) return;
            ClientUserItem stone = StonesOf(p.Slot)[p.holeSlot];
            if (stone == null) return;
            int cost = ItemInfo(stone.InfoIndex).RemoveGemStoneGlod;
            if (Gold < cost)
            {
                Enqueue(new S.ForgeResult { Message = "金币不足，取下宝石需要" + cost + "金币。", Gold = Gold });
                return;
            }
            Gold -= cost;
            StonesOf(p.Slot)[p.holeSlot] = null;
            AddToBag(stone.InfoIndex, 1);
            SendInventory();
            Enqueue(new S.ForgeResult { Success = true, Message = "宝石已取下。", Gold = Gold });
            SendGemInlay(p.Slot, "None");
        }

        // Synthesis: a recipe's target (column 0, a bag item chosen by its index), materials that add to the rate (column 1, rate
        // per piece) and materials needed in full (column 2), and gold; the draw is the next in a fixed turn, under the rate succeeds.
        public const int SynthesisCost = 2000;
        private int synths;

        public void Process(C.Synthesis p)
        {
            if (Character == null || p.index >= GameGate.Recipes.Count || p.Material == null) return;
            S.Synthesis recipe = GameGate.Recipes[p.index];
            ClientUserItem[] bag = Inventory;
            int rate = 0;
            List<(int Slot, long Count, byte Column)> takes = new List<(int, long, byte)>();
            foreach (stuff need in recipe.Material)
            {
                stuff given = p.Material.FirstOrDefault(m => m.ColumnSize == need.ColumnSize && m.itemId == need.itemId);
                long count = need.ColumnSize == 1 ? System.Math.Min(given?.MinNumber ?? 0, need.MaxNumber) : need.MaxNumber;
                int slot = System.Array.FindIndex(bag, i => i != null && i.InfoIndex == need.itemId && (need.ColumnSize != 0 || i.Index == given?.Index));
                if (count > 0 && (slot < 0 || bag[slot].Count < count))
                {
                    Enqueue(new S.ForgeResult { Message = "材料不足：" + ItemInfo(need.itemId).ItemName + "需要" + count + "个。", Gold = Gold });
                    return;
                }
                if (count > 0) takes.Add((slot, count, need.ColumnSize));
                if (need.ColumnSize == 1) rate += need.MinRate * (int)count;
            }
            if (Gold < SynthesisCost)
            {
                Enqueue(new S.ForgeResult { Message = "金币不足，合成需要" + SynthesisCost + "金币。", Gold = Gold });
                return;
            }
            Gold -= SynthesisCost;
            // A failed synthesis keeps the item to remake and uses up the rest.
            bool success = (synths++ * 41 + 25) % 100 < rate;
            foreach (var take in takes)
                if (success || take.Column != 0) TakeFromBag(take.Slot, take.Count);
            if (success) AddToBag(recipe.EquidItem, 1);
            SendInventory();
            string name = ItemInfo(recipe.EquidItem).ItemName;
            Enqueue(new S.ForgeResult { Success = success, Message = success ? "合成成功，获得" + name + "。" : "合成失败，材料已消耗。", Gold = Gold });
        }

        private void SendStorage()
        {
            Enqueue(new S.StorageItems { Size = StorageSize, Items = Storage.Select(e => new ClientUserItem { Index = e.Value.Index, InfoIndex = e.Value.InfoIndex, Count = e.Value.Count, Slot = e.Key }).ToList() });
        }

        // Taking an item out of storage puts it in the bag; storing puts a bag item in the first free storage slot.
        public void Process(C.BackPackItems p)
        {
            if (Character == null || !Storage.TryGetValue(p.Index, out ClientUserItem item)) return;
            Storage.Remove(p.Index);
            AddToBag(item.InfoIndex, item.Count);
            SendInventory();
            SendStorage();
        }

        public void Process(C.StoreItem p)
        {
            if (Character == null || p.Slot < 0 || p.Slot >= GameGate.InventorySize || Inventory[p.Slot] == null) return;
            Storage[Enumerable.Range(0, StorageSize).First(s => !Storage.ContainsKey(s))] = Inventory[p.Slot];
            Inventory[p.Slot] = null;
            SendInventory();
            SendStorage();
        }

        // Each good's stock (three lots to begin with), as the goods window shows it (the first good's with the goods, another's when
        // chosen); buying a lot moves it to the bag for its price.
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
                AddToBag(item.InfoIndex, item.Count);
                SendInventory();
                Enqueue(new S.GoodBought { Message = "买了" + info.ItemName + " x" + item.Count + "，剩余" + Gold + "金币。", Gold = Gold });
            }
            SendStock(p.GoodIndex);
        }

        // The stock of the good chosen in the goods window.
        public void Process(C.SelectGood p)
        {
            if (Character != null && GameGate.NpcGoods.TryGetValue(TalkingTo, out int[] goods) && goods.Contains(p.GoodIndex)) SendStock(p.GoodIndex);
        }

        public void Process(C.NPCClose p)
        {
            TalkingTo = 0;
        }
    }
}
