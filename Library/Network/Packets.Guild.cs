// Game-gate packets for the guild window: the guilds, the player's own guild and its applicants.
using System.Collections.Generic;
using Library.Network.ClientPackets;

namespace Library.Network.ServerPackets
{
    // MyGuild: the player's guild ("" none); Leader: the player created it; Applicants: by their place (Index) in its list.
    public sealed class GuildList : Packet
    {
        public List<ClientGuildInfo> Guilds = new List<ClientGuildInfo>();
        public string MyGuild = string.Empty;
        public bool Leader;
        public List<Inspect> Applicants = new List<Inspect>();
    }
}
