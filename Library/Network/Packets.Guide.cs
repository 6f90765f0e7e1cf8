// Game-gate packets for the guide area: other players and NPCs near the character, the tutorial step to show.
using Library.MyDrawing;

namespace Library.Network.ServerPackets
{
    public sealed class ObjectPlayer : Packet { public uint ObjectID; public string Name; public int Level, Health, MaxHealth; public MirClass Class; public MirGender Gender; public Point Location; public MirDirection Direction; }
    // An NPC on the character's map, by its index in the game data (which holds its name and place).
    public sealed class ObjectNPC : Packet { public uint ObjectID; public int NPCIndex; }
    public sealed class GuideStep : Packet { public int Index; }
}
