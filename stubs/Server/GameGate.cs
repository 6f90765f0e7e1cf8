// Part of the server stand-in: the game gate. Other parts add their handlers in GameGate.<Area>.cs (partial classes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Library;
using Library.MyDrawing;
using Library.Network.GeneralPackets;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed partial class GameGate : PacketServer
    {
        public const int MapIndex = 1;
        public static readonly Point StartLocation = new Point(325, 265);
        public readonly SelectServer Select;
        private uint nextObjectID = 1;
        // What the gate keeps for each character between entries, by character index.
        public readonly Dictionary<int, Kept> Keeps = new Dictionary<int, Kept>();

        public GameGate(SelectServer select) : base("gate")
        {
            Select = select;
        }

        public uint NewObjectID() => nextObjectID++;

        protected override StandInConnection CreateConnection(TcpClient client)
        {
            return new GateConnection(this, client);
        }

        // A character's gold and once-only claims: sign-in days, today's claims, red envelopes, the Alipay account and withdrawals.
        public sealed class Kept
        {
            public long Gold;
            public readonly List<DateTime> SignedDays = new List<DateTime>();
            public DateTime WelfareDay;
            public readonly HashSet<int> DailyRechargeClaimed = new HashSet<int>();
            public readonly Dictionary<int, int> PacksBought = new Dictionary<int, int>();
            public int RedEnvelopeBalance;
            public string AlipayAccount;
            public readonly List<int> Withdrawals = new List<int>();
            public readonly HashSet<int> RedEnvelopesDrawn = new HashSet<int>();
        }
    }

    public sealed partial class GateConnection : StandInConnection
    {
        public readonly GameGate Gate;
        public SelectInfo Character;
        public uint ObjectID;
        public GameGate.Kept Kept = new GameGate.Kept();
        public long Gold { get => Kept.Gold; set => Kept.Gold = value; }

        public GateConnection(GameGate gate, TcpClient client) : base(gate, client)
        {
            Gate = gate;
        }

        // Only the account's own character, with the session the select server was given, enters the game.
        public void Process(C.StartGame p)
        {
            SelectInfo info = Gate.Select.Find(p.LoginID, p.Name);
            if (Character != null || info == null || !Gate.Select.Sessions.TryGetValue(p.LoginID, out int session) || session != p.SessionID)
            {
                SendDisconnect(new Disconnect { Reason = DisconnectReason.Unknown });
                return;
            }
            Character = info;
            if (!Gate.Keeps.TryGetValue(info.CharacterIndex, out Kept)) Gate.Keeps[info.CharacterIndex] = Kept = new GameGate.Kept();
            ObjectID = Gate.NewObjectID();
            SendTreasureHunts();
            Server.Log(info.CharacterName + " enters the game");
            Enqueue(new S.UserInformation
            {
                ObjectID = ObjectID, Name = info.CharacterName, Class = info.Class, Gender = info.Gender, Level = info.Level,
                MapIndex = GameGate.MapIndex, Location = GameGate.StartLocation, Direction = MirDirection.Down, Gold = Gold,
            });
            EnterWelfare();
            EnterVip();
            EnterGuide();
            EnterForge();
            EnterQuests();
            SendInventory();
            SendGuilds();
        }

        // Leaving the game: the select server notes the time (a quick return is Delayed), the client goes back to login.
        public void Process(C.Logout p)
        {
            if (Character == null) return;
            Gate.Select.LeftGame[Character.CharacterIndex] = Time.Now;
            Server.Log(Character.CharacterName + " leaves the game");
            foreach (GateConnection c in Gate.InGame.Where(c => c != this)) c.Enqueue(new S.ObjectRemove { ObjectID = ObjectID });
            Character = null;
            Enqueue(new S.SelectLogout());
        }
    }
}
