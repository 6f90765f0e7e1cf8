// Packets of the select server (character create and delete) and of entering the game on the game gate.
using Library.MyDrawing;

namespace Library.Network.ClientPackets
{
    public sealed class CreateCharacter : Packet { public string CharacterName; public MirClass Class; public MirGender Gender; public int HairType; }
    public sealed class RemoveCharacter : Packet { public int CharacterIndex; }
}

namespace Library.Network.ServerPackets
{
    // The gate's answer to StartGame: the user's character and where it stands.
    public sealed class UserInformation : Packet
    {
        public uint ObjectID;
        public string Name;
        public MirClass Class;
        public MirGender Gender;
        public int Level, MapIndex;
        public Point Location;
        public MirDirection Direction;
        public long Gold;
    }
}
