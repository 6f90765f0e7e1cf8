// Part of the server stand-in: ports (0 = pick a free one), from args (NAME=value) or the environment.
using System;

namespace Server
{
    public sealed class Settings
    {
        public int LoginPort = 7000;
        public int SelectPort = 7100;
        public int GatePort = 7200;
        public int SignInPort = 7300;
        public int FilesPort = 7400;

        public static Settings FromArgs(string[] args)
        {
            Settings s = new Settings();
            s.LoginPort = Read(args, "LOGIN_PORT", s.LoginPort);
            s.SelectPort = Read(args, "SELECT_PORT", s.SelectPort);
            s.GatePort = Read(args, "GATE_PORT", s.GatePort);
            s.SignInPort = Read(args, "SIGNIN_PORT", s.SignInPort);
            s.FilesPort = Read(args, "FILES_PORT", s.FilesPort);
            return s;
        }

        private static int Read(string[] args, string name, int value)
        {
            string text = Environment.GetEnvironmentVariable(name);
            foreach (string arg in args)
            {
                string a = arg.TrimStart('-').Replace('-', '_');
                if (a.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase)) text = a.Substring(name.Length + 1);
            }
            return int.TryParse(text, out int port) ? port : value;
        }
    }
}
