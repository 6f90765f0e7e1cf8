// Login-server packets beyond the shared files: the chosen server asks for the game data (answered by ServerConfiguration).
namespace Library.Network.ClientPackets
{
    public sealed class RequestServerConfiguration : Packet { public int ServerID; }
}
