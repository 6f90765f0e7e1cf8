// Game-gate packets for the recharge window: VIP levels and recharge products (sent on entry), VIP gifts.
using System.Collections.Generic;
using Library.SystemModels;

namespace Library.Network.ServerPackets
{
    public sealed class VipInformation : Packet
    {
        public int VipLevel;
        public long TotalRechargeAmount;
        public List<int> VIPList = new List<int>(), VIPIconList = new List<int>(), VIPFrameList = new List<int>();
        public List<PayInfo> Products = new List<PayInfo>();
    }
}

namespace Library.Network.ServerPackets
{
    public sealed class VIPGiftBagList : Packet { public List<ClientVIPGiftBag> Infos = new List<ClientVIPGiftBag>(); public long Gold; }
}

namespace Library.Network.ServerPackets
{
    public sealed class GiftBagList : Packet { public List<ClientGiftBag> Infos = new List<ClientGiftBag>(); public long Gold; }
}
