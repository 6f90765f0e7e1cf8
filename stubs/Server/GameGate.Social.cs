// Part of the server stand-in: the game gate's social and activity state (boss dungeons, titles, honour chart).
using System.Collections.Generic;
using System.Linq;
using Library.SystemModels;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed partial class GameGate
    {
        // The boss dungeons: daily ones (type 1, by level) and the VIP boss homes (type 2); EnterCount is the daily allowance.
        public readonly List<ClientBossCopyInfo> BossCopies = new List<ClientBossCopyInfo>
        {
            new ClientBossCopyInfo { Index = 1, MapFileName = "1", FBname = "骷髅洞", Description = "击败骷髅首领.", Level = 10, BossID = 3, EnterCount = 2, MayDrop = { 2, 3 }, type = 1 },
            new ClientBossCopyInfo { Index = 2, MapFileName = "1", FBname = "鹿园", Description = "击败鹿王.", Level = 5, BossID = 2, EnterCount = 3, MayDrop = { 1 }, type = 1 },
            new ClientBossCopyInfo { Index = 3, MapFileName = "1", FBname = "BOSS之家一层", Description = "VIP玩家可进入.", BossID = 3, EnterCount = 1, MayDrop = { 4 }, type = 2, VIPLevel = 1 },
        };
    }

    public sealed partial class GateConnection
    {
        // Entries into each boss dungeon today, by its index.
        public readonly Dictionary<int, int> BossCopyEntries = new Dictionary<int, int>();

        public void Process(C.ClickBossCopy p)
        {
            if (Character == null) return;
            Enqueue(new S.BossCopyList
            {
                Infos = Gate.BossCopies.Select(b => new ClientBossCopyInfo
                {
                    Index = b.Index, MapFileName = b.MapFileName, FBname = b.FBname, Description = b.Description, Level = b.Level, BossID = b.BossID,
                    EnterCount = b.EnterCount, CanEnterCount = b.EnterCount - (BossCopyEntries.TryGetValue(b.Index, out int n) ? n : 0),
                    MayDrop = b.MayDrop.ToList(), Rewards = b.Rewards.ToList(), type = b.type, VIPLevel = b.VIPLevel,
                }).ToList(),
            });
        }

        // Entering counts against the day's allowance (the list is sent again with what is left); with none left nothing happens.
        public void Process(C.EnterBossCopy p)
        {
            ClientBossCopyInfo copy = Gate.BossCopies.FirstOrDefault(b => b.Index == p.Index);
            if (Character == null || copy == null) return;
            BossCopyEntries.TryGetValue(p.Index, out int n);
            if (n >= copy.EnterCount) return;
            BossCopyEntries[p.Index] = n + 1;
            Server.Log(Character.CharacterName + " enters " + copy.FBname);
            Process(new C.ClickBossCopy());
        }
    }
}
