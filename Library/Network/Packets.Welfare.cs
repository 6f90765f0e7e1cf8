// Game-gate packets for the welfare window: online rewards and redeem codes.
using System.Collections.Generic;
using Library.SystemModels;

namespace Library.Network.ServerPackets
{
    public sealed class OnlineRewardsList : Packet { public List<OnlineRewardsInfo> Infos = new List<OnlineRewardsInfo>(); }
    public sealed class OnlineRewardsState : Packet { public List<ClientOnlineRewardsInfo> Infos = new List<ClientOnlineRewardsInfo>(); }
    public sealed class OnlineRewardReceived : Packet { public int Index; public long Gold; }
    public sealed class GiftBuilderResult : Packet { public bool Success; public string Message; public long Gold; }
}
