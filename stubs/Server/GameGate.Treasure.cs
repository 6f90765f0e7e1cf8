// Part of the server stand-in: the treasure hunt (draws for gold into the character's depot, taking out into the bag, deleting).
using System;
using System.Collections.Generic;
using System.Linq;
using Library;
using Library.SystemModels;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed partial class GameGate
    {
        public const int TreasureDepotSize = 154;
        public static readonly int[] TreasureDraws = { 1, 10, 50 };
        // The prize pool and the prices (one, ten, fifty draws) by gender; the hunt window reads them when the game scene is made.
        public static readonly List<TreasureHuntInfo> TreasureHunts = new List<TreasureHuntInfo>
        {
            new TreasureHuntInfo { Gender = (int)MirGender.Male, Weapon = 3, Helmet = 701, Necklace = 702, RightBracelet = 703, Armour = 4, LeftBracelet = 703, RightRing = 704, Shoes = 705, LeftRing = 704, GoldCost = "10000;90000;400000" },
            new TreasureHuntInfo { Gender = (int)MirGender.Female, Weapon = 3, Helmet = 701, Necklace = 702, RightBracelet = 703, Armour = 706, LeftBracelet = 703, RightRing = 704, Shoes = 705, LeftRing = 704, GoldCost = "10000;90000;400000" },
        };
        public readonly Dictionary<int, ClientUserItem[]> TreasureDepots = new Dictionary<int, ClientUserItem[]>();
        public readonly Random TreasureRandom = new Random();
        private int nextItemIndex = 1000;

        public int NewItemIndex() => nextItemIndex++;
    }

    public sealed partial class GateConnection
    {
        public ClientUserItem[] TreasureDepot
        {
            get
            {
                if (!Gate.TreasureDepots.TryGetValue(Character.CharacterIndex, out ClientUserItem[] items))
                    Gate.TreasureDepots[Character.CharacterIndex] = items = new ClientUserItem[GameGate.TreasureDepotSize];
                return items;
            }
        }

        public void SendTreasureHunts()
        {
            Enqueue(new S.TreasureHuntInfos { Infos = GameGate.TreasureHunts });
        }

        public void SendTreasureDepot()
        {
            Enqueue(new S.TreasureDepotItems { Items = TreasureDepot.Select((item, slot) => item == null ? null : new ClientUserItem { Index = item.Index, InfoIndex = item.InfoIndex, Count = item.Count, Slot = slot }).Where(i => i != null).ToList() });
        }

        // The hunt window opened.
        public void Process(C.OpenPrize p)
        {
            if (Character == null) return;
            SendTreasureDepot();
        }

        // One, ten or fifty draws at the price of the character's pool, each prize into a free depot slot.
        public void Process(C.OpenTreasure p)
        {
            if (Character == null) return;
            TreasureHuntInfo hunt = GameGate.TreasureHunts.Find(h => h.Gender == (int)Character.Gender);
            int tier = Array.IndexOf(GameGate.TreasureDraws, p.Count);
            if (hunt == null || tier < 0) return;
            long cost = long.Parse(hunt.GoldCost.Split(';')[tier]);
            ClientUserItem[] depot = TreasureDepot;
            string refusal = Gold < cost ? "金币不足，寻宝" + p.Count + "次需要" + cost + "金币。" : depot.Count(i => i == null) < p.Count ? "寻宝仓库空间不足。" : null;
            if (refusal != null)
            {
                Enqueue(new S.TreasureHuntResult { Gold = Gold, Message = refusal });
                return;
            }
            Gold -= cost;
            int[] pool = { hunt.Weapon, hunt.Helmet, hunt.Necklace, hunt.RightBracelet, hunt.Armour, hunt.LeftBracelet, hunt.RightRing, hunt.Shoes, hunt.LeftRing };
            S.TreasureHuntResult result = new S.TreasureHuntResult { Gold = Gold };
            for (int n = 0; n < p.Count; n++)
            {
                int info = pool[Gate.TreasureRandom.Next(pool.Length)];
                depot[Array.IndexOf(depot, null)] = new ClientUserItem { Index = Gate.NewItemIndex(), InfoIndex = info, Count = 1 };
                result.Records.Add("寻宝获得" + LoginWorld.Items.Find(i => i.Index == info).ItemName);
            }
            Enqueue(result);
            SendTreasureDepot();
        }

        // Takes the chosen prize (or all) out of the depot into free bag slots, while there are any.
        public void Process(C.TreasureReceiveItems p)
        {
            if (Character == null) return;
            ClientUserItem[] depot = TreasureDepot, bag = Inventory;
            IEnumerable<int> slots = p.OneClickReceive ? Enumerable.Range(0, depot.Length) : new[] { p.FromSlot };
            foreach (int slot in slots.Where(s => s >= 0 && s < depot.Length && depot[s] != null))
            {
                int free = Array.IndexOf(bag, null);
                if (free < 0) break;
                bag[free] = depot[slot];
                depot[slot] = null;
            }
            SendTreasureDepot();
            SendInventory();
        }

        public void Process(C.AllDelTreasureItems p)
        {
            if (Character == null) return;
            Array.Clear(TreasureDepot, 0, GameGate.TreasureDepotSize);
            SendTreasureDepot();
        }
    }
}
