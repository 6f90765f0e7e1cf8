// Game-gate packets for chat and voice rooms.
namespace Library.Network.ServerPackets
{
    /// <summary>
    /// Members go on the wire in ordinal name order, not declaration order: Second, Text, Type,
    /// Voice.
    /// </summary>
    public sealed class Chat : Packet { public string Text; public MessageType Type; public int Voice, Second; }
}

namespace Library.Network.ServerPackets
{
    public sealed class RoomEntered : Packet { public ClientRoomInfo Info; }
    public sealed class RoomLeft : Packet { public string Name; }
}
