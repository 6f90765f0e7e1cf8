// Part of the server stand-in: the game gate's chat (local, whisper, shout, group, guild, world lines) and voice rooms.
using System.Collections.Generic;
using System.Linq;
using Library;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed partial class GameGate
    {
        // Every line said in the game, as the gate heard it.
        public readonly List<string> ChatLog = new List<string>();

        public IEnumerable<GateConnection> InGame => Connections.ToArray().OfType<GateConnection>().Where(c => c.Character != null);
    }

    public sealed partial class GateConnection
    {
        // The line's prefix picks its channel: "/name " whispers, "!" shouts, "!!" group, "!~" guild, "!@" world; else local.
        public void Process(C.Chat p)
        {
            if (Character == null || string.IsNullOrEmpty(p.Text)) return;
            string name = Character.CharacterName, text = p.Text;
            Gate.ChatLog.Add(name + ": " + text);
            if (text.StartsWith("/"))
            {
                int space = text.IndexOf(' ');
                string target = space < 0 ? text.Substring(1) : text.Substring(1, space - 1);
                string message = space < 0 ? string.Empty : text.Substring(space + 1);
                GateConnection other = Gate.Player(target);
                if (other == null) { Say("玩家 " + target + " 不在线.", MessageType.System); return; }
                other.Say(name + "=> " + message, MessageType.WhisperIn, p.Voice, p.second);
                Say(target + "<= " + message, MessageType.WhisperOut, p.Voice, p.second);
                return;
            }
            if (text.StartsWith("!!") || text.StartsWith("!~"))
            {
                Say(text.StartsWith("!!") ? "你不在队伍中." : "你没有加入行会.", MessageType.System);
                return;
            }
            MessageType type = text.StartsWith("!@") ? MessageType.Global : text.StartsWith("!") ? MessageType.Shout : MessageType.Normal;
            text = text.Substring(type == MessageType.Global ? 2 : type == MessageType.Shout ? 1 : 0);
            foreach (GateConnection c in Gate.InGame)
                c.Say(name + ": " + text, type, p.Voice, p.second);
        }

        public void Say(string text, MessageType type, int voice = 0, int second = 0)
        {
            Enqueue(new S.Chat { Text = text, Type = type, Voice = voice, Second = second });
        }
    }
}
