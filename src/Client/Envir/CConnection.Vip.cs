// Part of the game-gate connection: VIP levels, recharge products, VIP gifts and the daily discount.
using Client.Models;
using Client.Scenes;
using Library;
using SingleInstance;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        // The recharge window was built before the data came, so its rows and VIP bar are built again from it.
        public void Process(S.VipInformation p)
        {
            SingleInstance<VIPLevelManager>.instance.Init(new StartInformation
            {
                VipLevel = p.VipLevel, TotalRechargeAmount = p.TotalRechargeAmount, VIPList = p.VIPList, VIPIconList = p.VIPIconList, VIPFrameList = p.VIPFrameList,
            });
            SingleInstance<PrepaditDataManager>.instance.Init(p.Products);
            UIPrepaid prepaid = GameScene.Game?.UIPrepaidBox?.uIPrepaid;
            if (prepaid == null) return;
            prepaid.Init();
            prepaid.InitVip();
        }

        // The VIP gifts, asked for when the recharge window turns to them, and after a claim.
        public void Process(S.VIPGiftBagList p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            SingleInstance<VIPGiftManager>.instance.Init(p.Infos);
        }

        // The first-charge and generous gift packs, sent on entry and after each claim.
        public void Process(S.GiftBagList p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            if (GameScene.Game != null) SingleInstance<GiftBagManager>.instance.Init(p.Infos);
        }

        // Today's discounted offers, asked for when the daily-discount window opens.
        public void Process(S.GetClientToDayGift p)
        {
            GameScene.Game?.DayQuotaBox?.DayQuota?.Init(p);
        }
    }
}
