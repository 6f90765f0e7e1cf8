// Part of the server stand-in: the game gate's guilds (members, applicants, wars) of its own data, answered from that state.
using System.Collections.Generic;
using System.Linq;
using Library;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed class GuildState
    {
        public string Name;
        public int Level, MemberLimit, Tax;
        public readonly List<ClientGuildMemberInfo> Members = new List<ClientGuildMemberInfo>();
        public readonly List<string> Applicants = new List<string>();
        public readonly HashSet<string> Wars = new HashSet<string>();
    }

    public sealed partial class GameGate
    {
        public readonly List<GuildState> Guilds = new List<GuildState>
        {
            new GuildState { Name = "天下会", Level = 3, MemberLimit = 50, Tax = 1200, Members = { new ClientGuildMemberInfo { Name = "霸天", Permission = RankType.Creator } } },
            new GuildState { Name = "逍遥阁", Level = 2, MemberLimit = 30, Tax = 800, Members = { new ClientGuildMemberInfo { Name = "清风", Permission = RankType.Creator } } },
        };

        public GuildState GuildOf(string name) => Guilds.FirstOrDefault(g => g.Members.Exists(m => m.Name == name));

        // A character founds a guild as its creator (from the guild manager's page).
        public GuildState FoundGuild(string name, string guildName)
        {
            GuildState guild = new GuildState { Name = guildName, Level = 1, MemberLimit = 20, Members = { new ClientGuildMemberInfo { Name = name, Permission = RankType.Creator } } };
            Guilds.Add(guild);
            SendGuilds();
            return guild;
        }

        // A character asks to join a guild; the answer says why not (in a guild, applied before) or that it was asked.
        public string ApplyGuild(string name, string guildName)
        {
            GuildState guild = Guilds.Find(g => g.Name == guildName);
            if (guild == null || Character(name) == null) return "行会" + guildName + "不存在.";
            if (GuildOf(name) != null) return "你已经加入了行会.";
            if (guild.Applicants.Contains(name)) return "你已经申请过行会" + guildName + ".";
            guild.Applicants.Add(name);
            SendGuilds();
            return "已申请加入行会" + guildName + ".";
        }

        // Everyone in the game gets the guilds again (a change shows in each open guild window).
        public void SendGuilds()
        {
            foreach (GateConnection c in InGame) c.SendGuilds();
        }
    }

    public sealed partial class GateConnection
    {
        public void SendGuilds()
        {
            GuildState mine = Gate.GuildOf(Character.CharacterName);
            bool leader = LedGuild() != null;
            Enqueue(new S.GuildList
            {
                Guilds = Gate.Guilds.Select(g => new ClientGuildInfo { GuildName = g.Name, GuildLevel = g.Level, MemberLimit = g.MemberLimit, Tax = g.Tax, Members = g.Members.ToList() }).ToList(),
                MyGuild = mine?.Name ?? string.Empty,
                Leader = leader,
                Applicants = !leader ? new List<C.Inspect>() : mine.Applicants.Select((a, i) => (a, i, info: Gate.Character(a)))
                    .Select(x => new C.Inspect { Index = x.i + 1, Name = x.a, Level = x.info?.Level ?? 0, Gender = x.info?.Gender ?? MirGender.Male }).ToList(),
            });
        }

        private void Say(string text) => Enqueue(new S.Chat { Text = text, Type = MessageType.System });

        // The guild manager's links: founding a guild named after the character, the guilds to join, and applying to one.
        private bool GuildPage(int npc, C.NPCButton p)
        {
            string say, name = Character.CharacterName;
            if (p.Key == "@FoundGuild") say = Gate.GuildOf(name) != null ? "你已经加入了行会." : "你创建了行会" + Gate.FoundGuild(name, name + "会").Name + ".";
            else if (p.Key == "@JoinGuild") say = "请选择要加入的行会。" + string.Concat(Gate.Guilds.Select(g => "\\<" + g.Name + "/@JoinGuild?" + g.Name + ">"));
            else if (p.Key.StartsWith("@JoinGuild?")) say = Gate.ApplyGuild(name, p.Key.Substring(11));
            else return false;
            Enqueue(new S.NPCResponse { NpcIndex = npc, ObjectID = p.ObjectID, say = new List<string> { say + "\\<返回/@MAIN>\\<离开/@EXIT>" } });
            return true;
        }

        public void Process(C.JoinGuild p)
        {
            if (Character == null) return;
            Say(Gate.ApplyGuild(Character.CharacterName, p.GuildName));
        }

        // The leader's answers to an applicant, by the applicant's place (Index, from 1) in the guild's list.
        private GuildState LedGuild()
        {
            GuildState guild = Character == null ? null : Gate.GuildOf(Character.CharacterName);
            return guild != null && guild.Members.Exists(m => m.Name == Character.CharacterName && m.Permission == RankType.Creator) ? guild : null;
        }

        public void Process(C.AgreeApplyJoinGuild p)
        {
            GuildState guild = LedGuild();
            if (guild == null || p.Index < 1 || p.Index > guild.Applicants.Count) return;
            string name = guild.Applicants[p.Index - 1];
            guild.Applicants.RemoveAt(p.Index - 1);
            if (Gate.GuildOf(name) != null) Say(name + "已经加入了其他行会.");
            else
            {
                guild.Members.Add(new ClientGuildMemberInfo { Name = name, Permission = RankType.Member });
                foreach (GuildState g in Gate.Guilds) g.Applicants.Remove(name);
                Say(name + "加入了行会.");
            }
            Gate.SendGuilds();
        }

        public void Process(C.RejectApplyJoinGuild p)
        {
            GuildState guild = LedGuild();
            if (guild == null || p.Index < 1 || p.Index > guild.Applicants.Count) return;
            guild.Applicants.RemoveAt(p.Index - 1);
            Gate.SendGuilds();
        }

        // War is declared by a guild's leader on another guild; both sides are at war with each other.
        public void Process(C.GuildWar p)
        {
            GuildState guild = LedGuild();
            GuildState enemy = Gate.Guilds.Find(g => g.Name == p.GuildName);
            if (guild == null) Say("只有会长才能发起行会战.");
            else if (enemy == null || enemy == guild) Say("不能向行会" + p.GuildName + "宣战.");
            else if (guild.Wars.Contains(enemy.Name)) Say("已经在与行会" + enemy.Name + "交战.");
            else
            {
                guild.Wars.Add(enemy.Name);
                enemy.Wars.Add(guild.Name);
                Say("行会" + guild.Name + "向行会" + enemy.Name + "宣战.");
            }
        }
    }
}
