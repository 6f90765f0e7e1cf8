// Stands in for the client's scene base: a control the size of the game screen, processed each game loop while active.
using System;
using System.Net.Sockets;
using Client.Envir;
using UnityEngine;

namespace Client.Controls
{
    public class DXScene : DXControl
    {
        private TcpClient ConnectingClient;
        protected DateTime ConnectionTime;

        public DXScene()
        {
        }

        public DXScene(Vector2Int size)
        {
        }

        protected override void Awake()
        {
            base.Awake();
            Size = Config.GameSize;
        }

        // Connects to a server, one attempt every 5 seconds until it answers; the connected client goes to connected.
        protected void Connect(string address, int port, Action<TcpClient> connected)
        {
            if (CEnvir.Now < ConnectionTime) return;

            ConnectingClient?.Close();
            TcpClient client = ConnectingClient = new TcpClient();
            client.BeginConnect(address, port, result =>
            {
                try
                {
                    client.EndConnect(result);
                    if (!client.Connected) return;
                    if (client != ConnectingClient)
                    {
                        client.Close();
                        return;
                    }
                    ConnectingClient = null;
                    connected(client);
                }
                catch
                {
                }
            }, null);
            ConnectionTime = CEnvir.Now.AddSeconds(5);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                ConnectingClient?.Close();
                ConnectingClient = null;
            }
        }
    }
}
