// Game-gate packets for the treasure hunt: the prize pools, the depot and a draw's outcome.
using System.Collections.Generic;
using Library.SystemModels;

namespace Library.Network.ServerPackets
{
    public sealed class TreasureHuntInfos : Packet { public List<TreasureHuntInfo> Infos = new List<TreasureHuntInfo>(); }
    public sealed class TreasureDepotItems : Packet { public List<ClientUserItem> Items = new List<ClientUserItem>(); }
    // A draw: the gold left and one record line per prize, or the reason nothing was drawn.
    public sealed class TreasureHuntResult : Packet { public long Gold; public string Message; public List<string> Records = new List<string>(); }
}
