// Part of the server stand-in: the game gate's VIP levels and recharge products (the billing stand-in pays none).
using System.Collections.Generic;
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
            var list = new S.VIPGiftBagList();
            for (int i = 0; i < GameGate.VipGifts.Length; i++)
                list.Infos.Add(new ClientVIPGiftBag
                {
                    Id = i + 1, VIPClass = "VIP" + (i + 1), VIPItemId = GameGate.VipGifts[i], Type = 1,
                    State = Gate.VipGiftsClaimed.Contains(Character.CharacterName + "/" + (i + 1)) ? 1 : vip > i ? 0 : 2,
                });
            Enqueue(list);
        }

        // A gift is given once, and only at its VIP level.
        public void Process(C.GetVipGiftBagId p)
        {
            if (Character == null || p.Id < 1 || p.Id > VipLevel() || !Gate.VipGiftsClaimed.Add(Character.CharacterName + "/" + p.Id)) return;
            Process(new C.GetVIPGiftBag());
        }

        // A GM's direct purchase: the stand-in flags no player as GM, so nothing is granted.
        public void Process(C.PaySelect p)
        {
            Server.Log((Character?.CharacterName ?? "?") + " asked for " + p.appproductID + " without payment: refused");
        }
    }
}
