// Stands in for the client's connection to the game gate; the game's packet handlers are added here as they are needed.
using System;
using System.Net.Sockets;
using Client.Controls;
using Client.Models;
using Client.Scenes;
using Library;
using Library.Network;
using Library.Network.GeneralPackets;
using SingleInstance;
using UnityEngine;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection : BaseConnection
    {
        /// <summary>
        /// Holds the value from the latest PingResponse. Each response overwrites it, so it always
        /// shows the most recent figure and is never averaged.
        /// </summary>
        public int Ping;

        /// <summary>
        /// Sets the base connection's timeout span to 20 minutes. The constructor calls
        /// UpdateTimeOut before receiving starts, so the count begins as soon as the connection
        /// exists.
        /// </summary>
        protected override TimeSpan TimeOutDelay => TimeSpan.FromMinutes(20);

        /// <summary>
        /// Process(Connected) sets this to true. Nothing in CConnection sets it back to false, so
        /// it stays true for the life of the object.
        /// </summary>
        public bool ServerConnected { get; set; }

        /// <summary>
        /// The exception handler is attached before BeginReceive. That way an error raised by the
        /// first receive is already written to Errors.txt through CEnvir.SaveError.
        /// </summary>
        public CConnection(TcpClient client) : base(client)
        {
            OnException += (o, e) => CEnvir.SaveError(e.ToString());
            UpdateTimeOut();
            AdditionalLogging = true;
            BeginReceive();
        }

        /// <summary>
        /// Closes the connection straight away by going to Disconnect.
        /// </summary>
        public override void TryDisconnect()
        {
            Disconnect();
        }

        /// <summary>
        /// CEnvir.Connection is cleared only when it still points at this object, so closing an
        /// older connection leaves a newer one alone. CEnvir.ReturnToLogin and CEnvir.Unload set
        /// Connection to null before they call this, so the check returns early and no box is shown
        /// for them. The timeout box also appears only while Stage is Game.
        /// </summary>
        public override void Disconnect()
        {
            base.Disconnect();
            if (CEnvir.Connection != this) return;
            CEnvir.Connection = null;
            if (CEnvir.Stage == GameStage.Game)
                DXMessageBox.Show("与服务器断开连接\n原因：连接超时.", "断开连接", DialogAction.ReturnToLogin);
        }

        /// <summary>
        /// Passes straight to the base SendDisconnect, just as TryDisconnect passes straight to
        /// Disconnect.
        /// </summary>
        public override void TrySendDisconnect(Packet p)
        {
            SendDisconnect(p);
        }

        /// <summary>
        /// Disconnecting is set whatever the stage. Only an in-game client shows a reason. Stage
        /// goes to None before the box is shown, so a later call to Disconnect sees Stage is not
        /// Game and skips its own timeout box, leaving one message. WrongVersion also sets
        /// CEnvir.WrongVersion, and any reason not listed falls to the default text.
        /// </summary>
        public void Process(Disconnect p)
        {
            Disconnecting = true;
            if (CEnvir.Stage != GameStage.Game) return;
            CEnvir.Stage = GameStage.None;
            string reason;
            switch (p.Reason)
            {
                case DisconnectReason.TimedOut: reason = "连接超时."; break;
                case DisconnectReason.ServerClosing: reason = "服务器关闭."; break;
                case DisconnectReason.AnotherUser: reason = "另一个用户登录了您的帐号."; break;
                case DisconnectReason.AnAdministrator: reason = "管理员登录到您的帐号."; break;
                case DisconnectReason.Banned: reason = "您已经被禁止."; break;
                case DisconnectReason.ServerCrashed: reason = "服务器崩溃."; break;
                case DisconnectReason.WrongVersion: CEnvir.WrongVersion = true; reason = "错误的版本."; break;
                default: reason = "未知"; break;
            }
            DXMessageBox.Show("与服务器断开连接\n原因: " + reason, "断开连接", DialogAction.ReturnToLogin);
        }

        /// <summary>
        /// The button is enabled only when the active scene is SelectToGame and its button exists.
        /// In any other scene, only the flag is recorded.
        /// </summary>
        public void Process(Connected p)
        {
            ServerConnected = true;
            if (DXControl.ActiveScene is SelectToGame scene && scene.buttonImage != null)
                scene.buttonImage.Enabled = true;
        }

        // The gate's answer to StartGame: the loading screen gives way to the game scene with the user on its map; the role is reported to the channel SDK.
        public void Process(S.UserInformation p)
        {
            // The old scene is disposed before the game scene is made. The IsDisposed check keeps
            // a scene that was already disposed from being disposed again.
            if (DXControl.ActiveScene != null && !DXControl.ActiveScene.IsDisposed) DXControl.ActiveScene.Dispose();
            GameScene scene = DXManager.InitObject<GameScene>();
            DXControl.ActiveScene = scene;
            // Find returns null when no map in Globals.MapInfoList has the packet's MapIndex, and
            // that null is what MapInfo receives.
            scene.MapControl.MapInfo = Globals.MapInfoList.Find(x => x.Index == p.MapIndex);
            UserObject user = new UserObject
            {
                ObjectID = p.ObjectID, Class = p.Class, Gender = p.Gender, Level = p.Level, Gold = p.Gold,
                CurrentLocation = new Vector2Int(p.Location.X, p.Location.Y), Direction = p.Direction,
            };
            // The name label is created and parented to the map control before Name is assigned.
            user.NameLabel = DXManager.InitObject<DXLabel>();
            user.NameLabel.name = "UserName";
            user.NameLabel.Parent = scene.MapControl;
            user.Name = p.Name;
            scene.User = user;
            scene.MapControl.Objects.Add(user);
            // These Helpers values are set only after the user has been added to the map's
            // objects.
            SingleInstance<Helpers>.instance.UserGender = p.Gender;
            SingleInstance<Helpers>.instance.IsLoadOver = true;
            // Each value is converted to a string for the SDK call. The class is sent twice, once
            // as its number and once as its enum name.
            SDKManager.instance.SendInfo(1, CEnvir.FakeServerID.ToString(), CEnvir.ServerName, user.Name, user.SoleID.ToString(), user.GoldBar.ToString(), user.VipLevel.ToString(), user.Level.ToString(), user.GuildRank,
                user.CreateTime, user.Gender.ToString(), "0", "0", ((int)user.Class).ToString(), user.Class.ToString(), "0", "无", "无");
        }

        // The gate's answer to Logout; a channel build signs out of the channel's SDK too.
        public void Process(S.SelectLogout p)
        {
            // The client returns to the login scene first. The SDK sign-out runs only when
            // PlatFormID is not 0, and 0 is the Config default.
            CEnvir.ReturnToLogin();
            if (Config.PlatFormID != 0) SDKManager.instance.LoginOut();
        }

        /// <summary>
        /// Each Ping from the gate is answered by queuing a new Ping back to it.
        /// </summary>
        public void Process(Ping p)
        {
            Enqueue(new Ping());
        }

        public void Process(PingResponse p)
        {
            Ping = p.Ping;
        }
    }
}
