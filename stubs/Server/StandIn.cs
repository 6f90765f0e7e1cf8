// Part of the server stand-in: starts the servers and runs their loop thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Server
{
    public sealed class StandIn
    {
        public readonly Settings Settings;
        public readonly LoginServer Login = new LoginServer();
        public int LoginPort => Login.Port;
        public readonly SelectServer Select = new SelectServer();
        public readonly GameGate Gate;
        private readonly List<PacketServer> servers = new List<PacketServer>();
        private Thread loop;
        private volatile bool stopping;
        // Sign-in seam for the login server: SignInState(uid, token) is null when the sign-in service issued that token to
        // that uid, else "invalid", or "banned:<reason>:<seconds left>" while a ban (SignIn.Ban) runs.
        public readonly SignInService SignIn = new SignInService();
        // The web file host (tips texts): the client reaches it as its http_proxy.
        public readonly FileServer Files = new FileServer();
        public Func<string, string, string> SignInState => SignIn.State;

        public StandIn(Settings settings)
        {
            Settings = settings ?? new Settings();
            Gate = new GameGate(Select);
            Select.GatePort = () => Gate.Port;
            Select.CheckSession = Login.CheckSession;
            Login.SelectPort = () => Select.Port;
        }

        public void Start()
        {
            Login.Start(Settings.LoginPort);
            SignIn.Start(Settings.LoginPort == 0 ? 0 : Settings.SignInPort);
            Files.Start(Settings.LoginPort == 0 ? 0 : Settings.FilesPort);
            servers.Add(Login);
            // A free login port (the tests) means free ports for the select server and the gate too.
            Select.Start(Settings.LoginPort == 0 ? 0 : Settings.SelectPort);
            Gate.Start(Settings.LoginPort == 0 ? 0 : Settings.GatePort);
            servers.Add(Select);
            servers.Add(Gate);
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
            SignIn.Stop();
            Files.Stop();
            loop.Join();
            loop = null;
            servers.Clear();
        }
    }
}
