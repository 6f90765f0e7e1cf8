// Part of the server stand-in: the login server.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Library;
using Library.Network.ClientPackets;
using Library.Network.GeneralPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed class LoginServer : PacketServer
    {
        // The sign-in state of (uid, token): null = signed in, "banned:<reason>:<seconds>", anything else refused (default: accept).
        public Func<string, string, string> SignInState = (uid, token) => null;
        // The select server's port, sent in the server list.
        public Func<int> SelectPort = () => 7100;
        private readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
        private readonly Dictionary<string, int> lastServers = new Dictionary<string, int>();
        private readonly Random random = new Random();

        public LoginServer() : base("login")
        {
        }

        protected override StandInConnection CreateConnection(TcpClient client)
        {
            return new LoginConnection(this, client);
        }

        // For the select server: the session the login server gave this account with SelectZoneok.
        public bool CheckSession(string loginId, int sessionId)
        {
            lock (sessions) return loginId != null && sessions.TryGetValue(loginId, out int id) && id == sessionId;
        }

        internal int NewSession(string loginId)
        {
            lock (sessions) return sessions[loginId] = NewKey();
        }

        internal int NewKey()
        {
            lock (random) return random.Next(1, int.MaxValue);
        }

        internal int LastServer(string loginId) => lastServers.TryGetValue(loginId, out int id) ? id : 0;

        internal void SetLastServer(string loginId, int id) => lastServers[loginId] = id;
    }

    public sealed class LoginConnection : StandInConnection
    {
        public int Channels;
        public string Account;
        private new LoginServer Server => (LoginServer)base.Server;

        public LoginConnection(PacketServer server, TcpClient client) : base(server, client)
        {
        }

        // The notice board of the login screen comes right after Connected.
        public override void OnConnect()
        {
            base.OnConnect();
            SenAnnounce notices = new SenAnnounce();
            notices.Announce.AddRange(LoginWorld.Notices);
            Enqueue(notices);
        }

        // The client sends no version data: its echo of Connected is answered with GoodVersion.
        public void Process(Connected p)
        {
            Enqueue(new GoodVersion());
        }

        public void Process(GameChannels p)
        {
            Channels = p.Channels;
            Server.Log("channel " + Channels);
        }

        // The game login after the sign-in: Password is this connection's key, CheckSum the sign-in token.
        public void Process(Login p)
        {
            S.Login reply = new S.Login();
            string state = p.Password == Key ? Server.SignInState(p.LoginID, p.CheckSum) : "wrong key";
            if (state != null && state.StartsWith("banned:"))
            {
                string[] parts = state.Split(':');
                reply.Result = LoginResult.Banned;
                reply.Message = parts[1];
                reply.Duration = TimeSpan.FromSeconds(int.Parse(parts[2]));
            }
            else if (state != null) reply.Result = LoginResult.WrongPassword;
            else
            {
                Account = p.LoginID;
                reply.Result = LoginResult.Success;
                reply.SessionID = Server.NewSession(Account);
                int last = Server.LastServer(Account);
                foreach (ServerInformation s in LoginWorld.Servers)
                    reply.server.Add(new ServerInformation
                    {
                        ServerID = s.ServerID, ID = s.ID, ServerName = s.ServerName, ServerAreaName = s.ServerAreaName, ServerState = s.ServerState,
                        SelectIP = "127.0.0.1", SelectPort = (ushort)Server.SelectPort(), LastServerID = last,
                    });
            }
            Server.Log("login " + p.LoginID + ": " + reply.Result);
            Enqueue(reply);
        }

        public void Process(RequestServerConfiguration p)
        {
            if (Account == null) return;
            Enqueue(new S.ServerConfiguration { msg = LoginWorld.Configuration() });
        }

        // Sent once the game data is loaded: the zone is the chosen server; a new session goes to the select server.
        public void Process(SelectZone p)
        {
            ServerInformation server = LoginWorld.Servers.Find(s => s.ServerID == p.ServerID);
            if (Account == null || p.LoginID != Account || server == null) return;
            Server.SetLastServer(Account, (int)server.ID);
            Enqueue(new S.SelectZoneok { SessionID = Server.NewSession(Account), TOMKey = Server.NewKey() });
        }
    }
}
