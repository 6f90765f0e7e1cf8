// Game-gate packets for the guide area: other players near the character, the tutorial step to show.
using Library.MyDrawing;

namespace Library.Network.ServerPackets
{
    public sealed class ObjectPlayer : Packet { public uint ObjectID; public string Name; public int Level, Health, MaxHealth; public MirClass Class; public MirGender Gender; public Point Location; public MirDirection Direction; }
    public sealed class GuideStep : Packet { public int Index; }
}
