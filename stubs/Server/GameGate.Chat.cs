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

        public sealed class VoiceRoom
        {
            public int Index;
            public string Name, Password, Master;
            public readonly List<GateConnection> Members = new List<GateConnection>();
        }

        public readonly List<VoiceRoom> Rooms = new List<VoiceRoom>();
        private int nextRoomIndex = 1001;

        public S.RoomList RoomList(int open)
        {
            return new S.RoomList { OpenRoom = open, clientRoomList = Rooms.Select(r => new ClientRoom { RoomIndex = r.Index, RoomName = r.Name, RoomNum = r.Members.Count }).ToList() };
        }

        public int NextRoomIndex() => nextRoomIndex++;

        public IEnumerable<GateConnection> InGame => Connections.ToArray().OfType<GateConnection>().Where(c => c.Character != null);
    }

    public sealed partial class GateConnection
    {
        // The line's prefix picks its channel: "/name " whispers, "!" shouts, "!!" group, "!~" guild (to its members), "!@" world
        // (sent as Announcement, the type the chat's filters take for world lines); else local.
        // A voice message (Voice 1) carries the uploaded file's id as its text and names its channel by type.
        public void Process(C.Chat p)
        {
            if (Character == null || string.IsNullOrEmpty(p.Text)) return;
            string name = Character.CharacterName, text = p.Text;
            Gate.ChatLog.Add(name + ": " + text);
            if (p.Voice != 1 && text.StartsWith("/"))
            {
                int space = text.IndexOf(' ');
                string target = space < 0 ? text.Substring(1) : text.Substring(1, space - 1);
                string message = space < 0 ? string.Empty : text.Substring(space + 1);
                GateConnection other = Gate.Player(target);
                if (other == null) { Say("玩家 " + target + " 不在线.", MessageType.System); return; }
                other.Say(name + ": " + message, MessageType.WhisperIn);
                Say("/" + target + ": " + message, MessageType.WhisperOut);
                return;
            }
            MessageType type = p.Voice == 1 ? p.type
                : text.StartsWith("!!") ? MessageType.Group : text.StartsWith("!~") ? MessageType.Guild
                : text.StartsWith("!@") ? MessageType.Global : text.StartsWith("!") ? MessageType.Shout : MessageType.Normal;
            GuildState guild = Gate.GuildOf(name);
            if (type == MessageType.Group || (type == MessageType.Guild && guild == null))
            {
                Say(type == MessageType.Group ? "你不在队伍中." : "你没有加入行会.", MessageType.System);
                return;
            }
            if (p.Voice == 1) text = "," + text;
            else text = text.Substring(type == MessageType.Global || type == MessageType.Guild ? 2 : type == MessageType.Shout ? 1 : 0);
            foreach (GateConnection c in Gate.InGame.Where(c => type != MessageType.Guild || guild.Members.Exists(m => m.Name == c.Character.CharacterName)))
                c.Say(name + ": " + text, type == MessageType.Global ? MessageType.Announcement : type, p.Voice, p.second);
        }

        public GameGate.VoiceRoom Room;

        // The room tab's list; a room's member gets its room after it, as on entering it.
        public void Process(C.OpenRoomChannel p)
        {
            if (Character == null) return;
            Enqueue(Gate.RoomList(1));
            if (Room != null) Enqueue(new S.RoomEntered { Info = RoomInfo(Room) });
        }

        // A room needs a name and a password; its maker is its master and its first member.
        public void Process(C.CreateRoom p)
        {
            if (Character == null || Room != null || string.IsNullOrEmpty(p.RoomName) || string.IsNullOrEmpty(p.RoomPassWord)) return;
            GameGate.VoiceRoom room = new GameGate.VoiceRoom { Index = Gate.NextRoomIndex(), Name = p.RoomName, Password = p.RoomPassWord, Master = Character.CharacterName };
            Gate.Rooms.Add(room);
            EnterRoom(room);
        }

        public void Process(C.JoinRoom p)
        {
            if (Character == null || Room != null) return;
            GameGate.VoiceRoom room = Gate.Rooms.FirstOrDefault(r => r.Index == p.RoomIndex);
            if (room == null || room.Password != p.RoomPassWord) { Say("房间号或密码错误.", MessageType.System); return; }
            EnterRoom(room);
        }

        // When the master leaves, the room closes for everyone in it.
        public void Process(C.ExitRoom p)
        {
            GameGate.VoiceRoom room = Room;
            if (Character == null || room == null || room.Index != p.RoomIndex) return;
            bool master = room.Master == Character.CharacterName;
            foreach (GateConnection c in room.Members) c.Enqueue(new S.RoomLeft { Name = Character.CharacterName });
            room.Members.Remove(this);
            Room = null;
            if (master || room.Members.Count == 0)
            {
                foreach (GateConnection c in room.Members) c.Room = null;
                Gate.Rooms.Remove(room);
            }
            else SendRoom(room);
            foreach (GateConnection c in Gate.InGame) c.Enqueue(Gate.RoomList(0));
        }

        private void EnterRoom(GameGate.VoiceRoom room)
        {
            Room = room;
            room.Members.Add(this);
            SendRoom(room);
            foreach (GateConnection c in Gate.InGame) c.Enqueue(Gate.RoomList(0));
        }

        private static ClientRoomInfo RoomInfo(GameGate.VoiceRoom room)
        {
            return new ClientRoomInfo { Index = room.Index, RoomName = room.Name, RoomMaster = room.Master, AllPlayerName = room.Members.Select(m => m.Character.CharacterName).ToList() };
        }

        private static void SendRoom(GameGate.VoiceRoom room)
        {
            ClientRoomInfo info = RoomInfo(room);
            foreach (GateConnection c in room.Members) c.Enqueue(new S.RoomEntered { Info = info });
        }

        public void Say(string text, MessageType type, int voice = 0, int second = 0)
        {
            Enqueue(new S.Chat { Text = text, Type = type, Voice = voice, Second = second });
        }
    }
}
