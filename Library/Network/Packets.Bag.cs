// Game-gate packets for the character's bag.
using System.Collections.Generic;

namespace Library.Network.ServerPackets
{
    /// <summary>
    /// The list is sent as a count followed by its items; if set to null, it goes as one zero byte.
    /// </summary>
    public sealed class InventoryItems : Packet { public List<ClientUserItem> Items = new List<ClientUserItem>(); }
}

namespace Library.Network.ClientPackets
{
    public sealed class ItemUse : Packet { public CellLinkInfo Link; }
}
