// Packets that both sides send (handshake, ping, disconnect, notices).
using System.Collections.Generic;

namespace Library.Network.GeneralPackets
{
    /// <summary>
    /// Connected's key is sent with a presence flag, so a null key arrives as null.
    /// </summary>
    public sealed class Connected : Packet { public string key; }
    public sealed class Disconnect : Packet { public DisconnectReason Reason; }
    public sealed class Ping : Packet { }
    public sealed class PingResponse : Packet { public int Ping; }
    /// <summary>
    /// Version goes as its length and then the raw bytes.
    /// </summary>
    public sealed class CheckVersion : Packet { public byte[] Version; }
    /// <summary>
    /// GoodVersion has no members, so its body is only the 4-byte type id.
    /// </summary>
    public sealed class GoodVersion : Packet { }
    public sealed class SenAnnounce : Packet { public List<GAnnounce> Announce = new List<GAnnounce>(); }
}
