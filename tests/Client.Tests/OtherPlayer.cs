// Test helper: another player in the game beside the test's client (one client runs per process). Its own connection enters
// the gate with a character of another account, as the select server leaves one for a client, sends what that client would
// and records what it is sent.
using System.Collections.Generic;
using System.Net.Sockets;
using Library;
using Library.Network;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Client.Tests
{
    public sealed class OtherPlayer : BaseConnection
    {
        private readonly List<string> received = new List<string>();

        public OtherPlayer(ClientHarness client, string name) : base(new TcpClient("127.0.0.1", client.Server.Gate.Port))
        {
            string account = "other-" + name;
            client.Server.Select.Account(account).Add(new SelectInfo { CharacterIndex = 900, CharacterName = name, Level = 1, Class = MirClass.Warrior, Gender = MirGender.Male });
            client.Server.Select.Sessions[account] = 1;
            BeginReceive();
            Send(new C.StartGame { LoginID = account, Name = name, SessionID = 1 });
            client.Until(() => client.Server.Gate.Player(name) != null, name + " in the game");
        }

        public void Send(Packet p)
        {
            Enqueue(p);
            Process();
        }

        // Whether the other player was sent this (a player on its map, a friend request, a chat line).
        public bool Received(string what)
        {
            Process();
            return received.Contains(what);
        }

        public void Process(S.ObjectPlayer p) => received.Add("player " + p.Name);
        public void Process(S.FriendApplied p) => received.Add("friend request " + p.Name);
        public void Process(S.Chat p) => received.Add(p.Type + " " + p.Text);
    }
}
