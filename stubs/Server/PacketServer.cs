// Part of the server stand-in: a TCP listener on 127.0.0.1 whose connections are processed on the stand-in's loop thread.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Library;
using Library.Network;
using Library.Network.GeneralPackets;
using Library.Network.ServerPackets;

namespace Server
{
    public abstract class PacketServer
    {
        public readonly string Name;
        public int Port { get; private set; }
        protected readonly List<StandInConnection> Connections = new List<StandInConnection>();
        private TcpListener listener;

        protected PacketServer(string name)
        {
            Name = name;
        }

        protected abstract StandInConnection CreateConnection(TcpClient client);

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        // One pass of the loop: accept, then process every connection's queues.
        public void Tick()
        {
            while (listener != null && listener.Pending())
            {
                TcpClient client = listener.AcceptTcpClient();
                Log("connection from " + client.Client.RemoteEndPoint);
                StandInConnection connection = CreateConnection(client);
                Connections.Add(connection);
                connection.OnConnect();
            }
            for (int i = Connections.Count - 1; i >= 0; i--)
            {
                StandInConnection c = Connections[i];
                c.Process();
                if (c.Connected) continue;
                Connections.RemoveAt(i);
                Log("connection closed");
            }
        }

        public void Stop()
        {
            foreach (StandInConnection c in Connections)
                c.SendDisconnect(new Disconnect { Reason = DisconnectReason.ServerClosing });
            Connections.Clear();
            listener?.Stop();
            listener = null;
        }

        public void Log(string text)
        {
            Console.WriteLine("[" + Name + "] " + text);
        }
    }

    // A server-side connection: sends Connected with its own key, pings, and logs packets it does not handle.
    public abstract class StandInConnection : BaseConnection
    {
        private static readonly Random Random = new Random();
        protected readonly PacketServer Server;
        public readonly string Key;
        public int Ping { get; private set; }
        private DateTime pingSent, nextPing;
        private bool pingPending;

        protected override TimeSpan TimeOutDelay => TimeSpan.FromMinutes(1);
        protected virtual TimeSpan PingDelay => TimeSpan.FromSeconds(5);

        protected StandInConnection(PacketServer server, TcpClient client) : base(client)
        {
            Server = server;
            lock (Random) Key = Random.Next().ToString("x8") + Random.Next().ToString("x8");
            AdditionalLogging = true;
            OnException += (o, e) => Server.Log(e is NotImplementedException ? "ignored: " + e.Message : e.ToString());
            BeginReceive();
        }

        public virtual void OnConnect()
        {
            Enqueue(new Connected { key = Key });
            nextPing = Time.Now + PingDelay;
        }

        public override void Process()
        {
            if (Connected && !pingPending && Time.Now >= nextPing)
            {
                pingPending = true;
                pingSent = Time.Now;
                Enqueue(new Ping());
            }
            base.Process();
        }

        // The client answers the server's Ping with Ping; the measured time goes back as PingResponse.
        public void Process(Ping p)
        {
            if (!pingPending) return;
            pingPending = false;
            Ping = (int)(Time.Now - pingSent).TotalMilliseconds;
            nextPing = Time.Now + PingDelay;
            Enqueue(new PingResponse { Ping = Ping });
        }
    }
}
