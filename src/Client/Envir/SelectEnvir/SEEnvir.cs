/*
 * Static state for the select stage, shared across the client: the current connection, the clock
 * and a version-rejection flag.
 */
using System;
using System.Net.Sockets;
using Library;
using Library.Network;
namespace Client.Envir.SelectEnvir
{
    public static class SEEnvir
    {
        public static DateTime Now;

        public static SeleConnection Connection;

        public static bool WrongVersion { get; internal set; }

        private static DateTime ConnectionTime;
        public static TcpClient ConnectingClient { get; private set; }

        public static void Enqueue(Packet packet)
        {
            // Packets are dropped when no connection is set.
            Connection?.Enqueue(packet);
        }
    }
}
