// Packets of the NPC, goods, storage, mount, pick-up filter and forge windows that the shared packet files lack.
using System.Collections.Generic;

namespace Library.Network.ServerPackets
{
    public sealed class EquipmentItems : Packet { public List<ClientUserItem> Items = new List<ClientUserItem>(); }
    /// <summary>
    /// Items is written before Size, since ordinal name order ignores declaration order.
    /// </summary>
    public sealed class StorageItems : Packet { public int Size; public List<ClientUserItem> Items = new List<ClientUserItem>(); }
    public sealed class MountStorage : Packet { public List<HorseType> Horses = new List<HorseType>(); }
    /// <summary>
    /// Wire order: Gold, Message, Success.
    /// </summary>
    public sealed class ForgeResult : Packet { public bool Success; public string Message; public long Gold; }
    public sealed class GoodBought : Packet { public string Message; public long Gold; }
    /// <summary>
    /// Horse comes before Stats. Stats is a count, then each key with its string flag and each
    /// value as four bytes, and it is read back into a new Dictionary&lt;string, int&gt;.
    /// </summary>
    public sealed class MountInformation : Packet { public HorseType Horse; public Dictionary<string, int> Stats = new Dictionary<string, int>(); }
    public sealed class PickUpSettings : Packet { public ClientPackets.PickUpSet Set; }
}

namespace Library.Network.ClientPackets
{
    /// <summary>
    /// GoodIndex is written before ItemIndex.
    /// </summary>
    public sealed class BuyGood : Packet { public int GoodIndex, ItemIndex; }
    public sealed class SelectGood : Packet { public int GoodIndex; }
    public sealed class StoreItem : Packet { public int Slot; }
}
