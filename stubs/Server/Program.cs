// Part of the server stand-in: the console program.
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            StandIn standIn = new StandIn(Settings.FromArgs(args));
            standIn.Start();
            Console.WriteLine("login server on 127.0.0.1:" + standIn.LoginPort);
            Console.WriteLine("type quit to stop, announce TEXT to run TEXT across the marquee of everyone in the game");

            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (o, e) => { e.Cancel = true; done.Set(); };
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                    if (line.StartsWith("announce ")) standIn.Gate.Announce(line.Substring(9));
                done.Set();
            }) { IsBackground = true }.Start();
            done.WaitOne();
            standIn.Stop();
            Console.WriteLine("stopped");
        }
    }
}
