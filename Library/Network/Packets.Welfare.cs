// Game-gate packets for the welfare windows: online rewards, redeem codes, daily sign-in.
using System.Collections.Generic;
using Library.SystemModels;

namespace Library.Network.ServerPackets
{
    public sealed class OnlineRewardsList : Packet { public List<OnlineRewardsInfo> Infos = new List<OnlineRewardsInfo>(); }
    public sealed class OnlineRewardsState : Packet { public long Seconds; public List<ClientOnlineRewardsInfo> Infos = new List<ClientOnlineRewardsInfo>(); }
    public sealed class OnlineRewardReceived : Packet { public int Index; public long Gold; }
    public sealed class GiftBuilderResult : Packet { public bool Success; public string Message; public long Gold; }
}

namespace Library.Network.ServerPackets
{
    public sealed class DailySigninInfo : Packet { public List<ClientDailySignin> Infos = new List<ClientDailySignin>(); public int DailyDay, DailyDayCount; public bool IsSign; public long Gold; }
}
