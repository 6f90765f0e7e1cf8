// Game-gate packets for the welfare windows: online rewards, redeem codes, daily sign-in.
using System.Collections.Generic;
using Library.SystemModels;

namespace Library.Network.ServerPackets
{
    /// <summary>
    /// OnlineRewardsList has only Infos, so its body is the type id followed by the list.
    /// </summary>
    public sealed class OnlineRewardsList : Packet { public List<OnlineRewardsInfo> Infos = new List<OnlineRewardsInfo>(); }
    /// <summary>
    /// Infos is written before Seconds.
    /// </summary>
    public sealed class OnlineRewardsState : Packet { public long Seconds; public List<ClientOnlineRewardsInfo> Infos = new List<ClientOnlineRewardsInfo>(); }
    /// <summary>
    /// Gold is written before Index.
    /// </summary>
    public sealed class OnlineRewardReceived : Packet { public int Index; public long Gold; }
    /// <summary>
    /// Wire order: Gold, Message, Success; a null Message costs one false byte.
    /// </summary>
    public sealed class GiftBuilderResult : Packet { public bool Success; public string Message; public long Gold; }
}

namespace Library.Network.ServerPackets
{
    /// <summary>
    /// Wire order: DailyDay, DailyDayCount, Gold, Infos, IsSign. A name that is a prefix of another
    /// sorts first.
    /// </summary>
    public sealed class DailySigninInfo : Packet { public List<ClientDailySignin> Infos = new List<ClientDailySignin>(); public int DailyDay, DailyDayCount; public bool IsSign; public long Gold; }
}

namespace Library.Network.ServerPackets
{
    /// <summary>
    /// Gold goes before Infos, as it does in EveryGiftList and GemGiftList.
    /// </summary>
    public sealed class EveryDayGiftBagList : Packet { public List<ClientEveryDayGiftBag> Infos = new List<ClientEveryDayGiftBag>(); public long Gold; }
    public sealed class EveryGiftList : Packet { public List<ClientGiftBag> Infos = new List<ClientGiftBag>(); public long Gold; }
}

namespace Library.Network.ServerPackets
{
    /// <summary>
    /// Wire order: Bullion, GoldBars, GoldCardDays, Infos, Prices, SilverCardDays. GoldBars
    /// precedes GoldCardDays because B sorts before C.
    /// </summary>
    public sealed class PrivilegeInfo : Packet
    {
        public List<ClientPrivilegeInfo> Infos = new List<ClientPrivilegeInfo>();
        public List<ItemActivyInfo> Prices = new List<ItemActivyInfo>();
        public int SilverCardDays, GoldCardDays;
        public long Bullion, GoldBars;
    }
}

namespace Library.Network.ServerPackets
{
    public sealed class GemGiftList : Packet { public List<ClientGiftBag> Infos = new List<ClientGiftBag>(); public long Gold; }
}

namespace Library.Network.ServerPackets
{
    /// <summary>
    /// Wire order: Bought, Gold, Infos, Price.
    /// </summary>
    public sealed class InvestmentInfo : Packet { public List<ClientInvestmentInfo> Infos = new List<ClientInvestmentInfo>(); public ItemActivyInfo Price; public bool Bought; public long Gold; }
}

namespace Library.Network.ServerPackets
{
    /// <summary>
    /// Data is written before Message.
    /// </summary>
    public sealed class RedEnvelopeInfo : Packet { public PacketData Data = new PacketData(); public string Message; }
}
