// Part of the server stand-in: the game gate's quests (talk, go and kill steps with their routes), the daily task and quest teleports.
using System.Collections.Generic;
using System.Linq;
using Library;
using Library.SystemModels;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed partial class GameGate
    {
        public const uint DailyQuestIndex = 10;

        private static List<MapRoute> Route(params object[] steps)
        {
            List<MapRoute> route = new List<MapRoute>();
            for (int i = 0; i < steps.Length; i += 3) route.Add(new MapRoute { Mapid = (string)steps[i], X = (int)steps[i + 1], Y = (int)steps[i + 2] });
            return route;
        }

        // Each character's quests on entry. QuestType 1 main, 2 god-ship (no teleport), 6 daily; Type 1 talk, 2 go, 3 kill.
        public static List<MainQuest> StartQuests() => new List<MainQuest>
        {
            new MainQuest { Index = 1, QuestType = 1, Type = 1, Title = "拜见杂货商", Synopsis = "去比奇城找杂货商谈谈。", Key = "@MAIN", NpcID = NpcObjectID(1) },
            new MainQuest { Index = 2, QuestType = 1, Type = 2, Title = "前往比奇郊外", Synopsis = "到比奇郊外看看。", MapRouteList = Route("1", 50, 60) },
            new MainQuest { Index = 3, QuestType = 1, Type = 3, Title = "清理鸡群", Synopsis = "城外的鸡啄坏了庄稼，杀一只。", MapRouteList = Route("0", 328, 266),
                KillMonsterList = new List<KillMonster> { new KillMonster { MonsterID = 1, sum = 1 } } },
            new MainQuest { Index = 5, QuestType = 1, Type = 1, Title = "拜见铁匠", Synopsis = "铁匠能打造装备。", Key = "@MAIN", NpcID = NpcObjectID(2) },
            new MainQuest { Index = 6, QuestType = 1, Type = 1, Title = "拜见行会管理员", Synopsis = "行会事务请找他。", Key = "@MAIN", NpcID = NpcObjectID(3) },
            new MainQuest { Index = 4, QuestType = 2, Type = 2, Title = "神舰探秘", Synopsis = "登上神舰。", MapRouteList = Route("D1401", 10, 10) },
        };

        // The titles quests earn, by quest index.
        public static readonly Dictionary<uint, int> QuestTitles = new Dictionary<uint, int> { { 6, 4 } };

        public static MainQuest DailyQuest() => new MainQuest
        {
            Index = DailyQuestIndex, QuestType = 6, Type = 3, Title = "猎鹿", Synopsis = "每日猎两头鹿。", MapRouteList = Route("0", 332, 266),
            KillMonsterList = new List<KillMonster> { new KillMonster { MonsterID = 2, sum = 2 } },
        };
    }

    public sealed partial class GateConnection
    {
        public readonly List<MainQuest> Quests = new List<MainQuest>();

        public void EnterQuests()
        {
            Quests.Clear();
            Quests.AddRange(GameGate.StartQuests());
            Enqueue(new S.QuestList { Quests = Quests.Select(Progress).ToList() });
        }

        // Kills so far: the character's monsters of that kind lying dead.
        private MainQuest Progress(MainQuest quest)
        {
            foreach (KillMonster kill in quest.KillMonsterList)
                kill.FulfilAmount = System.Math.Min(kill.sum, Monsters.Count(m => m.MonsterIndex == kill.MonsterID && m.Health == 0));
            return quest;
        }

        // Talking to a talk quest's NPC (with the quest's key) finishes the quest, with the title it earns.
        public void TalkedTo(C.NPCButton p)
        {
            MainQuest quest = Quests.FirstOrDefault(q => q.Type == 1 && q.NpcID == p.ObjectID && q.Key == p.Key);
            if (quest == null) return;
            Quests.Remove(quest);
            Enqueue(new S.QuestRemoved { Index = quest.Index });
            if (GameGate.QuestTitles.TryGetValue(quest.Index, out int title)) GrantTitle(title);
        }

        // A monster killed: the kill quests for its kind get their new count.
        public void MonsterKilled(S.ObjectMonster monster)
        {
            foreach (MainQuest quest in Quests.Where(q => q.KillMonsterList.Any(k => k.MonsterID == monster.MonsterIndex)))
                Enqueue(new S.QuestChanged { Quest = Progress(quest) });
        }

        // The daily task is taken once; asking again answers it with its progress.
        public void Process(C.DailyTasks p)
        {
            if (Character == null) return;
            MainQuest daily = Quests.FirstOrDefault(q => q.Index == GameGate.DailyQuestIndex);
            if (daily == null) Quests.Add(daily = GameGate.DailyQuest());
            Enqueue(new S.QuestChanged { Quest = Progress(daily) });
        }

        // A quest teleport goes only to a place on one of the character's quest routes; a go quest ends at its last place.
        public void Process(C.TeleportQuest p)
        {
            if (Character == null || Dead) return;
            MapInfo map = LoginWorld.Maps.FirstOrDefault(m => m.FileName == p.FileName);
            MainQuest quest = Quests.FirstOrDefault(q => q.MapRouteList.Any(r => r.Mapid == p.FileName && r.X == p.Location.X && r.Y == p.Location.Y));
            if (map == null || quest == null)
            {
                Enqueue(new S.TeleportFailed { Message = "任务传送失败." });
                return;
            }
            MapIndex = map.Index;
            Location = p.Location;
            Enqueue(new S.UserTeleported { MapIndex = MapIndex, Location = Location });
            MapRoute last = quest.MapRouteList.Last();
            if (quest.Type != 2 || last.Mapid != p.FileName || last.X != p.Location.X || last.Y != p.Location.Y) return;
            Quests.Remove(quest);
            Enqueue(new S.QuestRemoved { Index = quest.Index });
        }
    }
}
