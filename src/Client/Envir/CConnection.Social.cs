// Part of the game-gate connection: the social and activity windows' packets (boss dungeons, titles, honour chart).
using SingleInstance;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        public void Process(S.BossCopyList p)
        {
            SingleInstance<DungeonManager>.instance.Init(p.Infos);
        }
    }
}
