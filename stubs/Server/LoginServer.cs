// Part of the server stand-in: the login server.
using System.Net.Sockets;
using Library;
using Library.Network.ClientPackets;
using Library.Network.GeneralPackets;

namespace Server
{
    public sealed class LoginServer : PacketServer
    {
        public LoginServer() : base("login")
        {
        }

        protected override StandInConnection CreateConnection(TcpClient client)
        {
            return new LoginConnection(this, client);
        }
    }

    public sealed class LoginConnection : StandInConnection
    {
        public int Channels;

        public LoginConnection(PacketServer server, TcpClient client) : base(server, client)
        {
        }

        // The notice board of the login screen comes right after Connected.
        public override void OnConnect()
        {
            base.OnConnect();
            SenAnnounce notices = new SenAnnounce();
            notices.Announce.Add(new GAnnounce { Title = "公告", Titleannounce = "测试服务器公告", Announce = "这是本地测试服务器。\n帐号与角色只保存在内存中，服务器关闭后清空。" });
            notices.Announce.Add(new GAnnounce { Title = "更新", Titleannounce = "版本更新说明", Announce = "本版本可登录、选择服务器、创建角色并进入游戏。" });
            notices.Announce.Add(new GAnnounce { Title = "活动", Titleannounce = "测试活动", Announce = "测试期间没有充值，也没有奖励发放。" });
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
    }
}
