// Game-gate packets for social windows and activities: boss dungeons, titles, honour chart.
using System.Collections.Generic;
using Library.SystemModels;

namespace Library.Network.ServerPackets
{
    public sealed class BossCopyList : Packet { public List<ClientBossCopyInfo> Infos = new List<ClientBossCopyInfo>(); }
}
