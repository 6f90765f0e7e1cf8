// Part of the server stand-in: the game gate's VIP levels and recharge products (the billing stand-in pays none).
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
        // Yuan recharged in all for VIP 1, 2, 3 and their icons and frames; the products (type 1 is gold bars).
        public static readonly List<int> VipCosts = new List<int> { 10, 100, 500 };
        public static readonly List<int> VipIcons = new List<int> { 1, 2, 3 };
        public static readonly List<int> VipFrames = new List<int> { 11, 12, 13 };
        public readonly List<PayInfo> Products = new List<PayInfo>
        {
            new PayInfo { ID = 1, Type = 1, RealMoney = 6, GameMoney = 60, Name = "60 gold bars", AppproductID = "bar60", ItemName = "金条" },
            new PayInfo { ID = 2, Type = 1, RealMoney = 30, GameMoney = 300, Name = "300 gold bars", AppproductID = "bar300", ItemName = "金条" },
        };
        // Today's three discounted offers (price in yuan; item 1 is gold, 2 a potion) and the gold bars a refresh costs.
        public readonly List<ClientTodayGift> TodayGifts = new List<ClientTodayGift>
        {
            new ClientTodayGift { Index = 1, Type = 2, Cost = 10, DisCount = 6, RechargeID = "day1", Recharge = 6, Item = 1, Count = 10000 },
            new ClientTodayGift { Index = 2, Type = 2, Cost = 30, DisCount = 5, RechargeID = "day2", Recharge = 15, Item = 2, Count = 20 },
            new ClientTodayGift { Index = 3, Type = 2, Cost = 100, DisCount = 3, RechargeID = "day3", Recharge = 30, Item = 1, Count = 100000 },
        };
        public const int TodayGiftRefreshCost = 10;
        // A gift for each VIP level (item 1 is gold); claimed gifts by character.
        public static readonly string[] VipGifts = { "1,10000", "1,50000;2,10", "1,200000;2,50" };
        public readonly HashSet<string> VipGiftsClaimed = new HashSet<string>();
        // The first-charge pack (type 1: an item by class, then items for all) and the generous pack (type 2: by gender);
        // each may be claimed once the character's paid recharges reach its price (none from the billing stand-in).
        public readonly List<ClientGiftBag> GiftBags = new List<ClientGiftBag>
        {
            new ClientGiftBag { index = 1, Type = 1, Name = "首充礼包", ItemId = "Warrior,3;Wizard,3;Taoist,3;Assassin,3:1,10000;2,10", Recharge = 6, cost = 188, RechargeID = "first6", ImageIndex = 176 },
            new ClientGiftBag { index = 2, Type = 2, Name = "豪华礼包", ItemId = "Male,4;Female,3:1,50000;2,20", Recharge = 98, cost = 988, RechargeID = "gift98", ImageIndex = 177, EquipImgIndex = "Male:100,Female:101" },
        };
        public readonly HashSet<string> GiftBagsClaimed = new HashSet<string>();
    }

    public sealed partial class GateConnection
    {
        // The VIP level follows the paid recharges of this character (none from the billing stand-in).
        public void EnterVip()
        {
            Gate.Recharged.TryGetValue(Character.CharacterName, out int total);
            int vip = VipLevel();
            Enqueue(new S.VipInformation
            {
                VipLevel = vip, TotalRechargeAmount = total, VIPList = GameGate.VipCosts, VIPIconList = GameGate.VipIcons,
                VIPFrameList = GameGate.VipFrames, Products = Gate.Products,
            });
            SendGiftBags();
        }

        // 0 = not paid for yet, 1 = may be claimed, 2 = claimed.
        private int GiftBagState(ClientGiftBag bag)
        {
            Gate.Recharged.TryGetValue(Character.CharacterName, out int paid);
            return Gate.GiftBagsClaimed.Contains(Character.CharacterName + "/" + bag.index) ? 2 : paid >= bag.Recharge ? 1 : 0;
        }

        private void SendGiftBags()
        {
            Enqueue(new S.GiftBagList { Gold = Gold, Infos = Gate.GiftBags.Select(b => new ClientGiftBag
            {
                index = b.index, Type = b.Type, Name = b.Name, ItemId = b.ItemId, Recharge = b.Recharge, cost = b.cost, RechargeID = b.RechargeID,
                ImageIndex = b.ImageIndex, EquipImgIndex = b.EquipImgIndex, state = GiftBagState(b), IsGet = GiftBagState(b) == 2,
            }).ToList() });
        }

        // A pack is given once, and only when paid for: a claim before that is refused.
        public void Process(C.BuyGiftBag p)
        {
            if (Character == null) return;
            ClientGiftBag bag = Gate.GiftBags.FirstOrDefault(b => b.index == p.index);
            if (bag != null && GiftBagState(bag) == 1 && Gate.GiftBagsClaimed.Add(Character.CharacterName + "/" + bag.index))
            {
                Gold += RewardGold(bag.ItemId.Split(':').Last());
                Server.Log(Character.CharacterName + " claims gift pack " + bag.Name);
            }
            else Server.Log(Character.CharacterName + " claims gift pack " + p.index + " unpaid: refused");
            SendGiftBags();
        }

        // The offers; none is marked bought, as no one paid for one today (the billing stand-in pays none).
        public void Process(C.DayQuota p)
        {
            if (Character == null) return;
            Enqueue(new S.GetClientToDayGift { JtCount = GameGate.TodayGiftRefreshCost, ClientToDayGift = Gate.TodayGifts });
        }

        private int VipLevel()
        {
            Gate.Recharged.TryGetValue(Character.CharacterName, out int total);
            int vip = 0;
            while (vip < GameGate.VipCosts.Count && total >= GameGate.VipCosts[vip]) vip++;
            return vip;
        }

        // The VIP gifts: 0 may be claimed, 1 claimed, 2 not reached yet.
        public void Process(C.GetVIPGiftBag p)
        {
            if (Character == null) return;
            int vip = VipLevel();
            var list = new S.VIPGiftBagList { Gold = Gold };
            for (int i = 0; i < GameGate.VipGifts.Length; i++)
                list.Infos.Add(new ClientVIPGiftBag
                {
                    Id = i + 1, VIPClass = "VIP" + (i + 1), VIPItemId = GameGate.VipGifts[i], Type = 1,
                    State = Gate.VipGiftsClaimed.Contains(Character.CharacterName + "/" + (i + 1)) ? 1 : vip > i ? 0 : 2,
                });
            Enqueue(list);
        }

        // A gift (its gold) is given once, and only at its VIP level.
        public void Process(C.GetVipGiftBagId p)
        {
            if (Character == null || p.Id < 1 || p.Id > VipLevel() || !Gate.VipGiftsClaimed.Add(Character.CharacterName + "/" + p.Id)) return;
            Gold += RewardGold(GameGate.VipGifts[p.Id - 1]);
            Process(new C.GetVIPGiftBag());
        }

        // A GM's direct purchase: the stand-in flags no player as GM, so nothing is granted.
        public void Process(C.PaySelect p)
        {
            Server.Log((Character?.CharacterName ?? "?") + " asked for " + p.appproductID + " without payment: refused");
        }
    }
}
