// Part of the server stand-in: the web file host (tips texts), an HTTP proxy on 127.0.0.1 serving files/<file name> for any host and path.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    public sealed class FileServer
    {
        private TcpListener listener;
        public int Port { get; private set; }
        public string Url => "http://127.0.0.1:" + Port + "/";
        public string Root = FindRoot();

        private static string FindRoot()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                foreach (string p in new[] { "files", Path.Combine("stubs", "Server", "files") })
                    if (Directory.Exists(Path.Combine(d.FullName, p))) return Path.Combine(d.FullName, p);
            return "files";
        }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true, Name = "file server" }.Start();
            Console.WriteLine("file server (http_proxy) on " + Url);
        }

        public void Stop()
        {
            listener?.Stop();
            listener = null;
        }

        // One request a connection: a proxy request line names the URL it wants, served from files/ by the URL's file name.
        private void Serve()
        {
            TcpListener l = listener;
            while (true)
            {
                TcpClient c;
                try { c = l.AcceptTcpClient(); } catch { return; }
                using (c)
                using (NetworkStream stream = c.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] line = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    byte[] body = new byte[0];
                    string status = "404 Not Found";
                    if (line.Length == 3 && Uri.TryCreate(line[1], UriKind.Absolute, out Uri u))
                    {
                        string root = Path.GetFullPath(Root);
                        // The request URL's host is ignored and only its path's last segment picks
                        // a file under Root, unlike a real HTTP proxy, which would fetch the URL
                        // from its host.
                        string file = Path.GetFullPath(Path.Combine(root, Path.GetFileName(Uri.UnescapeDataString(u.AbsolutePath))));
                        if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file)) { body = File.ReadAllBytes(file); status = "200 OK"; }
                    }
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    try
                    {
                        stream.Write(head, 0, head.Length);
                        if (line[0] != "HEAD") stream.Write(body, 0, body.Length);
                    }
                    catch (IOException) { }
                }
            }
        }
    }
}
