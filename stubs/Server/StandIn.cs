// Part of the server stand-in: starts the servers and runs their loop thread.
using System.Collections.Generic;
using System.Threading;

namespace Server
{
    public sealed class StandIn
    {
        public readonly Settings Settings;
        public readonly LoginServer Login = new LoginServer();
        public int LoginPort => Login.Port;
        private readonly List<PacketServer> servers = new List<PacketServer>();
        private Thread loop;
        private volatile bool stopping;

        public StandIn(Settings settings)
        {
            Settings = settings ?? new Settings();
        }

        public void Start()
        {
            Login.Start(Settings.LoginPort);
            servers.Add(Login);
            stopping = false;
            loop = new Thread(Loop) { IsBackground = true, Name = "server stand-in loop" };
            loop.Start();
        }

        private void Loop()
        {
            while (!stopping)
            {
                foreach (PacketServer s in servers) s.Tick();
                Thread.Sleep(5);
            }
            foreach (PacketServer s in servers) s.Stop();
        }

        public void Stop()
        {
            if (loop == null) return;
            stopping = true;
            loop.Join();
            loop = null;
            servers.Clear();
        }
    }
}
