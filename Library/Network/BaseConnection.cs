// A packet connection over a TcpClient: a background thread receives, Process() handles packets and sends on the caller's thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Library.Network.GeneralPackets;

namespace Library.Network
{
    public abstract class BaseConnection
    {
        /// <summary>
        /// Static, so it is shared by every connection and keyed by the connection's runtime type;
        /// the reflection scan for Process methods runs once per type, and ProcessPacket locks it
        /// because the dictionary is not thread-safe.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Type, MethodInfo>> Handlers = new Dictionary<Type, Dictionary<Type, MethodInfo>>();

        /// <summary>
        /// Null means disconnected; Disconnect nulls it first, and most methods check it before
        /// doing anything.
        /// </summary>
        protected TcpClient Client;
        private NetworkStream Stream;
        private Thread ReceiveThread;
        /// <summary>
        /// Written by the receive thread and read by Process on another thread, hence volatile.
        /// </summary>
        private volatile bool ReceiveEnded;

        /// <summary>
        /// Filled by the receive thread and drained by Process; SendList is filled by Enqueue and
        /// drained by Flush.
        /// </summary>
        public readonly ConcurrentQueue<Packet> ReceiveList = new ConcurrentQueue<Packet>();
        public readonly ConcurrentQueue<Packet> SendList = new ConcurrentQueue<Packet>();

        public bool Connected => Client != null;
        public bool Disconnecting { get; set; }
        public bool AdditionalLogging { get; set; }
        public DateTime TimeOutTime { get; private set; }
        /// <summary>
        /// The time Process allows without a received packet before it sends a TimedOut disconnect;
        /// derived connections can override it.
        /// </summary>
        protected virtual TimeSpan TimeOutDelay => TimeSpan.FromSeconds(15);

        public event EventHandler<Exception> OnException;

        protected BaseConnection(TcpClient client)
        {
            Client = client;
            Stream = client.GetStream();
            // Turns off Nagle batching, so each written packet goes out without waiting to be
            // coalesced.
            client.NoDelay = true;
            // Starts the timeout clock at construction, so a peer that never sends is timed out
            // after the delay, 15 seconds by default.
            UpdateTimeOut();
        }

        public void UpdateTimeOut()
        {
            TimeOutTime = Time.Now + TimeOutDelay;
        }

        public void BeginReceive()
        {
            // A second call does nothing; the thread is a background thread, so it does not keep
            // the process alive.
            if (ReceiveThread != null) return;
            ReceiveThread = new Thread(ReceiveLoop) { IsBackground = true, Name = GetType().Name + " receive" };
            ReceiveThread.Start();
        }

        private void ReceiveLoop()
        {
            NetworkStream stream = Stream;
            try
            {
                byte[] header = new byte[4];
                // Each frame is a 4-byte length read with BitConverter in the machine's byte
                // order, followed by exactly that many body bytes; a close before a full header or
                // body ends the loop.
                while (ReadFully(stream, header))
                {
                    int length = BitConverter.ToInt32(header, 0);
                    if (length < 4) throw new InvalidDataException("Bad packet length " + length);
                    byte[] body = new byte[length];
                    if (!ReadFully(stream, body)) break;
                    ReceiveList.Enqueue(Packet.ReadPacket(body));
                }
            }
            catch (Exception ex)
            {
                // IOException and ObjectDisposedException arise when Disconnect closes the client
                // under a blocked Read, so they end the loop silently; other errors are reported
                // only while still connected.
                if (Client != null && !(ex is IOException) && !(ex is ObjectDisposedException)) RaiseException(ex);
            }
            // Reached on every exit path, so Process can close the connection once the packets
            // already received are handled.
            ReceiveEnded = true;
        }

        private static bool ReadFully(NetworkStream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                // Read can return fewer bytes than asked, hence the loop; 0 means the peer closed,
                // and any bytes already read are dropped.
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        protected void RaiseException(Exception ex)
        {
            OnException?.Invoke(this, ex);
        }

        public virtual void Enqueue(Packet p)
        {
            // Packets offered after Disconnect, and null packets, are dropped without error.
            if (Client == null || p == null) return;
            SendList.Enqueue(p);
        }

        // Handles what was received, flushes the send queue, then checks for loss of the link.
        public virtual void Process()
        {
            if (Client == null) return;

            // Each received packet pushes the timeout forward; the loop stops early when a handler
            // disconnects or sets Disconnecting, leaving later packets queued.
            while (Client != null && !Disconnecting && ReceiveList.TryDequeue(out Packet p))
            {
                UpdateTimeOut();
                ProcessPacket(p);
            }
            // A handler may have closed the connection, so there is nothing left to flush.
            if (Client == null) return;

            Flush();

            // Disconnecting can be set from outside; the queued sends were flushed first, so they
            // go out before the close.
            if (Disconnecting)
            {
                Disconnect();
                return;
            }
            // The receive thread has stopped and every packet it read has been handled, so the
            // link is gone.
            if (ReceiveEnded && ReceiveList.IsEmpty)
            {
                Disconnect();
                return;
            }
            // With the 15-second default, a peer silent for 16 seconds is sent a TimedOut (1)
            // disconnect; TrySendDisconnect is virtual, so a derived class can change this.
            if (Time.Now > TimeOutTime)
                TrySendDisconnect(new Disconnect { Reason = DisconnectReason.TimedOut });
        }

        private void Flush()
        {
            // Writes run synchronously on the caller's thread; after a failed write the connection
            // is closed and any packets still queued stay unsent.
            while (Client != null && SendList.TryDequeue(out Packet p))
            {
                try
                {
                    byte[] data = p.GetPacketBytes();
                    Stream.Write(data, 0, data.Length);
                }
                catch (Exception ex)
                {
                    if (AdditionalLogging) RaiseException(ex);
                    Disconnect();
                    return;
                }
            }
        }

        // Calls the derived connection's public method Process(T p) for the packet's type T.
        public void ProcessPacket(Packet p)
        {
            MethodInfo method;
            lock (Handlers)
            {
                // Built on first use for each connection type: every public instance method named
                // Process with one Packet-typed parameter is mapped under that parameter type.
                if (!Handlers.TryGetValue(GetType(), out Dictionary<Type, MethodInfo> map))
                {
                    map = new Dictionary<Type, MethodInfo>();
                    foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                    {
                        ParameterInfo[] ps = m.GetParameters();
                        if (m.Name == "Process" && ps.Length == 1 && typeof(Packet).IsAssignableFrom(ps[0].ParameterType))
                            map[ps[0].ParameterType] = m;
                    }
                    Handlers[GetType()] = map;
                }
                // Lookup is by the packet's exact runtime type, so a Process method taking a base
                // type handles only packets whose runtime type is that base type.
                map.TryGetValue(p.GetType(), out method);
            }
            if (method == null)
            {
                if (AdditionalLogging) RaiseException(new NotImplementedException("No handler for " + p.GetType().FullName));
                return;
            }
            try
            {
                // Runs on the thread that called Process; a handler's exception arrives wrapped in
                // TargetInvocationException, is unwrapped for OnException, and does not stop the
                // remaining packets.
                method.Invoke(this, new object[] { p });
            }
            catch (TargetInvocationException ex)
            {
                RaiseException(ex.InnerException ?? ex);
            }
        }

        /// <summary>
        /// The base versions only close, or send and close; derived connections can override them.
        /// </summary>
        public virtual void TryDisconnect()
        {
            Disconnect();
        }

        public virtual void TrySendDisconnect(Packet p)
        {
            SendDisconnect(p);
        }

        // Sends p, then closes.
        public void SendDisconnect(Packet p)
        {
            if (Client == null) return;
            // Enqueue is virtual, so a derived override still applies; Flush writes at once, so
            // the packet reaches the stream before the close.
            Enqueue(p);
            Flush();
            Disconnect();
        }

        public virtual void Disconnect()
        {
            // Taking a local copy and nulling Client first makes a second call return at once and
            // stops the other methods, which check Client; errors from Close are ignored, and
            // closing also unblocks the receive thread's Read.
            TcpClient client = Client;
            if (client == null) return;
            Client = null;
            Disconnecting = true;
            try { client.Close(); } catch (Exception) { }
        }
    }
}
