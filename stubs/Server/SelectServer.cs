// Part of the server stand-in: the select server (characters of each account, create, delete, start, log out).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Library;
using Library.Network.GeneralPackets;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed class SelectServer : PacketServer
    {
        public const int MaxCharacters = 4;
        public static readonly TimeSpan StartDelay = TimeSpan.FromSeconds(3);

        public readonly Dictionary<string, List<SelectInfo>> Characters = new Dictionary<string, List<SelectInfo>>();
        public readonly Dictionary<string, int> Sessions = new Dictionary<string, int>();
        // When each character last left the game (by character index).
        public readonly Dictionary<int, DateTime> LeftGame = new Dictionary<int, DateTime>();
        public Func<int> GatePort = () => 0;
        // Set by StandIn: whether the login server gave this account this session (with SelectZoneok).
        public Func<string, int, bool> CheckSession = (loginID, session) => true;
        private int nextIndex = 1;

        public SelectServer() : base("select")
        {
        }

        protected override StandInConnection CreateConnection(TcpClient client)
        {
            return new SelectConnection(this, client);
        }

        public List<SelectInfo> Account(string loginID)
        {
            if (!Characters.TryGetValue(loginID, out List<SelectInfo> list)) Characters[loginID] = list = new List<SelectInfo>();
            return list;
        }

        public NewCharacterResult Create(string loginID, C.CreateCharacter p, out SelectInfo info)
        {
            info = null;
            string name = p.CharacterName ?? string.Empty;
            if (name.Length < 2 || name.Length > 14 || name.Any(char.IsWhiteSpace)) return NewCharacterResult.BadName;
            if (p.HairType < 1 || p.HairType > 9) return NewCharacterResult.InvalidHairType;
            if (!Enum.IsDefined(typeof(MirGender), p.Gender) || p.Gender == MirGender.None) return NewCharacterResult.InvalidGender;
            if (!Enum.IsDefined(typeof(MirClass), p.Class) || p.Class == MirClass.None) return NewCharacterResult.InvalidClass;
            List<SelectInfo> list = Account(loginID);
            if (list.Count >= MaxCharacters) return NewCharacterResult.MaxCharacters;
            if (Characters.Values.Any(l => l.Any(c => string.Equals(c.CharacterName, name, StringComparison.OrdinalIgnoreCase)))) return NewCharacterResult.AlreadyExists;
            info = new SelectInfo { CharacterIndex = nextIndex++, CharacterName = name, Level = 1, Gender = p.Gender, Class = p.Class, LastLogin = DateTime.Now };
            list.Add(info);
            return NewCharacterResult.Success;
        }

        public SelectInfo Find(string loginID, string name)
        {
            return loginID == null ? null : Account(loginID).FirstOrDefault(c => c.CharacterName == name);
        }
    }

    public sealed class SelectConnection : StandInConnection
    {
        private readonly SelectServer select;
        private string loginID;

        public SelectConnection(SelectServer server, TcpClient client) : base(server, client)
        {
            select = server;
        }

        public void Process(C.SelectZone p)
        {
            if (!select.CheckSession(p.LoginID, p.SessionID))
            {
                Enqueue(new S.SelectZone { Result = LoginResult.Banned });
                return;
            }
            loginID = p.LoginID;
            select.Sessions[loginID] = p.SessionID;
            Enqueue(new S.SelectZone { Result = LoginResult.Success, Characters = select.Account(loginID).ToList() });
        }

        public void Process(C.CreateCharacter p)
        {
            if (loginID == null) return;
            NewCharacterResult result = select.Create(loginID, p, out SelectInfo info);
            Server.Log("new character " + p.CharacterName + ": " + result);
            Enqueue(new S.NewCharacter { Result = result, Character = info });
        }

        public void Process(C.RemoveCharacter p)
        {
            if (loginID == null) return;
            List<SelectInfo> list = select.Account(loginID);
            SelectInfo info = list.FirstOrDefault(c => c.CharacterIndex == p.CharacterIndex);
            if (info == null)
            {
                Enqueue(new S.DeleteCharacter { Result = DeleteCharacterResult.NotFound });
                return;
            }
            list.Remove(info);
            Enqueue(new S.DeleteCharacter { Result = DeleteCharacterResult.Success, DeletedIndex = info.CharacterIndex });
        }

        // A character that left the game less than StartDelay ago gets Delayed with the time left.
        public void Process(C.StartGame p)
        {
            SelectInfo info = select.Find(loginID, p.Name);
            if (info == null)
            {
                Enqueue(new S.StartGame { Result = StartGameResult.Deleted });
                return;
            }
            if (select.GatePort() == 0)
            {
                Enqueue(new S.StartGame { Result = StartGameResult.NoGate });
                return;
            }
            if (select.LeftGame.TryGetValue(info.CharacterIndex, out DateTime left) && Time.Now - left < SelectServer.StartDelay)
            {
                Enqueue(new S.StartGame { Result = StartGameResult.Delayed, Duration = SelectServer.StartDelay - (Time.Now - left) });
                return;
            }
            info.LastLogin = DateTime.Now;
            Enqueue(new S.StartGate { IP = "127.0.0.1", port = select.GatePort() });
        }

        public void Process(C.Logout p)
        {
            Enqueue(new S.SelectLogout());
        }
    }
}
