// Part of the game-gate connection: the guild window's packets.
using Client.Scenes;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        public void Process(S.GuildList p)
        {
            GameScene.Game?.GuildMemberBox?.UpdateGuilds(p);
        }
    }
}
