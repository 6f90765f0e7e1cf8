/*
 * Handles the client's connection during zone and character selection, reacting to each server
 * packet by updating shared client state and the active login or select scene. The server's
 * Connected packet triggers a zone request built from the stored login and session IDs. The zone
 * reply hands the character list to the login scene. Create, delete and start-game replies then
 * edit the select scene's character list and retry flags. A StartGate reply records the game
 * server's address, closes this connection and switches to the game scene. Disconnect handling
 * differs by whether a login scene is active, and SEEnvir.Connection is cleared when this is the
 * current connection.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Client.Controls;
using Client.Scenes;
using Library;
using Library.Network;
using Library.Network.ClientPackets;
using Library.Network.GeneralPackets;
using Library.Network.ServerPackets;

namespace Client.Envir.SelectEnvir
{
    public sealed class SeleConnection : BaseConnection
    {
        /// <summary>
        /// Round-trip value from the latest PingResponse.
        /// </summary>
        public int Ping;

        /// <summary>
        /// Twenty minutes allowed without activity before the base class times this connection out.
        /// </summary>
        protected override TimeSpan TimeOutDelay => TimeSpan.FromMinutes(20);

        public bool ServerConnected { get; set; }

        /// <summary>
        /// The exception handler, the timeout refresh and logging are set before BeginReceive, so
        /// they are in place when the first packet arrives.
        /// </summary>
        public SeleConnection(TcpClient client) : base(client)
        {
            OnException += (o, e) =>
            {
                CEnvir.SaveError(e.ToString());
            };

            UpdateTimeOut();

            AdditionalLogging = true;

            BeginReceive();
        }

        /// <summary>
        /// Both Try methods forward straight to the real disconnect or send-disconnect, with no
        /// extra checks.
        /// </summary>
        public override void TryDisconnect()
        {
            Disconnect();
        }
        /// <summary>
        /// The socket is always closed first. Once the client is already at the login stage,
        /// nothing else happens, so a repeat disconnect shows no second message.
        /// </summary>
        public override void Disconnect()
        {
            base.Disconnect();

            if (CEnvir.Stage == GameStage.Login) return;

            // Only the connection that is still the global one tells the user. A connection
            // already replaced or cleared skips the message but still resets the stage.
            if (SEEnvir.Connection == this)
            {
                SEEnvir.Connection = null;
                LoginScene scene = DXControl.ActiveScene as LoginScene;

                if (scene != null)
                    scene.Disconnected();
                else
                    DXMessageBox.Show($"与服务器断开连接\n原因：连接超时.", "断开连接", DialogAction.ReturnToLogin);
            }

            CEnvir.Stage = GameStage.Login;
            CEnvir.Storage = null;
        }
        public override void TrySendDisconnect(Packet p)
        {
            SendDisconnect(p);
        }


        /// <summary>
        /// Marking Disconnecting and moving the stage to None before any UI work stops the
        /// Login-stage early return in Disconnect from being reached through this path.
        /// </summary>
        public void Process(Disconnect p)
        {
            Disconnecting = true;

            CEnvir.Stage = GameStage.None;

            LoginScene scene = DXControl.ActiveScene as LoginScene;

            // On the login scene, only a wrong version gets a message, shown non-modal and flagged
            // in SEEnvir, and the method returns early. This leaves SEEnvir.Connection as it is on
            // that path.
            if (scene != null)
            {
                if (p.Reason == DisconnectReason.WrongVersion)
                {
                    SEEnvir.WrongVersion = true;
                    DXMessageBox.Show($"与服务器断开连接\n原因: 错误的版本.", "断开连接", DialogAction.Close).Modal = false;
                }

                scene.Disconnected();
                return;
            }
            else
            {
                // Outside the login scene, every known reason shows a box that returns to login.
                // An unlisted reason throws instead.
                switch (p.Reason)
                {
                    case DisconnectReason.Unknown:
                        DXMessageBox.Show($"与服务器断开连接\n原因: 未知", "断开连接", DialogAction.ReturnToLogin);
                        break;
                    case DisconnectReason.TimedOut:
                        DXMessageBox.Show($"与服务器断开连接\n原因: 连接超时.", "断开连接", DialogAction.ReturnToLogin);
                        break;
                    case DisconnectReason.ServerClosing:
                        DXMessageBox.Show($"与服务器断开连接\n原因: 服务器关闭.", "断开连接", DialogAction.ReturnToLogin);
                        break;
                    case DisconnectReason.AccountLoggedIn:
                        DXMessageBox.Show($"与服务器断开连接\n原因: 另一个用户登录了您的帐号.", "断开连接", DialogAction.ReturnToLogin);
                        break;
                    case DisconnectReason.AdminLoggedIn:
                        DXMessageBox.Show($"与服务器断开连接\n原因: 管理员登录到您的帐号.", "断开连接", DialogAction.ReturnToLogin);
                        break;
                    case DisconnectReason.Banned:
                        DXMessageBox.Show($"与服务器断开连接\n原因: 您已经被禁止.", "断开连接", DialogAction.ReturnToLogin);
                        break;
                    case DisconnectReason.Crashed:
                        DXMessageBox.Show($"与服务器断开连接\n原因: 服务器崩溃.", "断开连接", DialogAction.ReturnToLogin);
                        break;
                    case DisconnectReason.WrongVersion:
                        DXMessageBox.Show($"与服务器断开连接\n原因: 错误的版本.", "断开连接", DialogAction.ReturnToLogin);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            if (this == SEEnvir.Connection)
                SEEnvir.Connection = null;
        }

        /// <summary>
        /// The zone request goes out before ServerConnected is set, with FakeServerID as the chosen
        /// zone.
        /// </summary>
        public void Process(Connected p)
        {
            Enqueue(new Library.Network.ClientPackets.SelectZone { LoginID = CEnvir.LoginID, SessionID = CEnvir.SessionID, id = CEnvir.FakeServerID });
            ServerConnected = true;
        }
        public void Process(CheckVersion p)
        {
        }
        public void Process(GoodVersion p)
        {
            LoginScene scene = DXControl.ActiveScene as LoginScene;

            scene?.ShowLogin();
        }
        /// <summary>
        /// Server pings are answered with a new Ping packet.
        /// </summary>
        public void Process(Ping p)
        {
            Enqueue(new Ping());
        }
        public void Process(PingResponse p)
        {
            Ping = p.Ping;
        }

        /// <summary>
        /// Only Banned and Success are handled. Any other result is ignored with no message.
        /// </summary>
        public void Process(Library.Network.ServerPackets.SelectZone p)
        {
            switch (p.Result)
            {
                case LoginResult.Banned:
                    CEnvir.Banned = true;
                    DXMessageBox.Show("非法登陆.", "选择分区", DialogAction.None);
                    return;
                case LoginResult.Success:
                    LoginScene.GetSelectionInterface(p.Characters, p.TestServer, p);
                    break;
            }
        }
        public void Process(NewCharacter p)
        {
            SelectScene scene = DXControl.ActiveScene as SelectScene;

            if (scene == null) return;

            // The attempt flag is cleared before the switch, so every result, including failures,
            // lets the user try creating again.
            scene.CharacterBox.CreateAttempted = false;

            switch (p.Result)
            {
                case NewCharacterResult.Disabled:
                    scene.CharacterBox.Clear();
                    DXMessageBox.Show("当前禁用角色创建.", "角色创建", DialogAction.None);
                    break;
                case NewCharacterResult.BadName:
                    scene.CharacterBox.CharacterNameTextBox.SetFocus();
                    DXMessageBox.Show("名字字符是不可接受的.", "角色创建", DialogAction.None);
                    break;
                case NewCharacterResult.InvalidHairType:
                    // An invalid hair type resets the selector to 1. Colour errors leave the
                    // inputs unchanged.
                    scene.CharacterBox.HairNumberBox.Value = 1;
                    DXMessageBox.Show("错误：无效的头发类型.", "角色创建", DialogAction.None);
                    break;
                case NewCharacterResult.InvalidHairColour:
                    DXMessageBox.Show("错误：无效的头发颜色.", "角色创建", DialogAction.None);
                    break;
                case NewCharacterResult.InvalidArmourColour:
                    DXMessageBox.Show("错误：无效的盔甲颜色.", "角色创建", DialogAction.None);
                    break;
                case NewCharacterResult.InvalidGender:
                    scene.CharacterBox.SelectedGender = MirGender.None;
                    DXMessageBox.Show("错误：选择的性别无效.", "角色创建", DialogAction.None);
                    break;
                case NewCharacterResult.InvalidClass:
                    scene.CharacterBox.SelectedClass = MirClass.None;
                    DXMessageBox.Show("错误：选择了无效的职业.", "角色创建", DialogAction.None);
                    break;
                case NewCharacterResult.ClassDisabled:
                    DXMessageBox.Show("所选职业目前不可用.", "角色创建", DialogAction.None);
                    break;
                case NewCharacterResult.MaxCharacters:
                    scene.CharacterBox.Clear();
                    DXMessageBox.Show("已达到角色数上限.", "角色创建", DialogAction.None);
                    break;
                case NewCharacterResult.AlreadyExists:
                    scene.CharacterBox.CharacterNameTextBox.SetFocus();
                    DXMessageBox.Show("角色已经存在.", "角色创建", DialogAction.None);
                    break;
                case NewCharacterResult.Success:
                    scene.CharacterBox.Clear();
                    scene.SelectBox.CharacterList.Add(p.Character);
                    scene.SelectBox.UpdateCharacters();
                    // The new character is appended last, so its button is at Count - 1. With two
                    // existing characters, Count becomes 3 and SelectButtons[2] is selected.
                    scene.SelectBox.SelectedButton = scene.SelectBox.SelectButtons[scene.SelectBox.CharacterList.Count - 1];
                    // The creation time is sent as Unix seconds from CEnvir.Now, alongside the
                    // character's index, level, gender and class (both as a number and as a name).
                    SDKManager.instance.SendInfo(0, CEnvir.FakeServerID.ToString(), CEnvir.ServerName, p.Character.CharacterName, p.Character.CharacterIndex.ToString(), "0", "0", p.Character.Level.ToString(), "无",
                        ((DateTimeOffset)CEnvir.Now).ToUnixTimeSeconds().ToString(), p.Character.Gender.ToString(), "0", "0", ((int)p.Character.Class).ToString(), p.Character.Class.ToString(), "0", "无", "无");

                    DXMessageBox.Show("角色已经创建.", "角色创建", DialogAction.None);
                    break;
            }
        }
        public void Process(DeleteCharacter p)
        {
            SelectScene scene = DXControl.ActiveScene as SelectScene;

            if (scene == null) return;

            switch (p.Result)
            {
                case DeleteCharacterResult.Disabled:
                    DXMessageBox.Show("角色删除当前是禁用的.", "删除角色", DialogAction.None);
                    break;
                case DeleteCharacterResult.Deleted:
                    DXMessageBox.Show("角色已被删除.", "删除角色", DialogAction.None);
                    break;
                case DeleteCharacterResult.NotFound:
                    DXMessageBox.Show("未找到角色.", "删除角色", DialogAction.None);
                    break;
                case DeleteCharacterResult.Success:
                    // The loop scans from the end and stops at the first matching CharacterIndex,
                    // so at most one entry is removed. If none matches, the list is left as it is
                    // but is still refreshed.
                    for (int i = scene.SelectBox.CharacterList.Count - 1; i >= 0; i--)
                    {
                        if (scene.SelectBox.CharacterList[i].CharacterIndex != p.DeletedIndex) continue;
                        scene.SelectBox.CharacterList.RemoveAt(i);
                        break;
                    }

                    scene.SelectBox.UpdateCharacters();

                    DXMessageBox.Show("角色已删除.", "删除角色", DialogAction.None);
                    break;
            }
        }
        /// <summary>
        /// The gate address is stored before the scene check, so it is recorded even when no select
        /// scene is active.
        /// </summary>
        public void Process(StartGate p)
        {
            CEnvir.IPAddress = p.IP;
            CEnvir.Port = p.port;

            SelectScene scene = DXControl.ActiveScene as SelectScene;

            if (scene == null) return;

            scene.SelectBox.StartGameAttempted = false;

            // The global connection is cleared and base.Disconnect is called directly, bypassing
            // this class's override, so no disconnect message or stage reset to Login happens
            // during the hand-off.
            SEEnvir.Connection = null;
            base.Disconnect();

            scene.Dispose();
            DXSoundManager.StopAllSounds();

            // The stage is set to Game only after the transition scene is active.
            DXControl.ActiveScene = DXManager.InitObject<SelectToGame>();

            CEnvir.Stage = GameStage.Game;
        }

        /// <summary>
        /// The stage is set to Login after ReturnToLogin, and the global connection is cleared. The
        /// login scene's SDK login and notice image are then shown again.
        /// </summary>
        public void Process(SelectLogout p)
        {
            CEnvir.ReturnToLogin();
            CEnvir.Stage = GameStage.Login;
            SEEnvir.Connection = null;

            (DXControl.ActiveScene as LoginScene).SDKLogin.gameObject.SetActive(true);
            (DXControl.ActiveScene as LoginScene).NoticeImage.gameObject.SetActive(true);
        }
        public void Process(Library.Network.ServerPackets.StartGame p)
        {
            SelectScene select = DXControl.ActiveScene as SelectScene;

            if (select == null) return;

            switch (p.Result)
            {
                case StartGameResult.NoGate:
                    DXMessageBox.Show("游戏网关尚未启动.", "开始游戏", DialogAction.None);
                    break;
                case StartGameResult.Disabled:
                    DXMessageBox.Show("启动游戏当前被禁用.", "开始游戏", DialogAction.None);
                    break;
                case StartGameResult.Deleted:
                    DXMessageBox.Show("您无法在已删除的角色上开始游戏.", "开始游戏", DialogAction.None);
                    break;
                case StartGameResult.Delayed:
                    // The expiry is fixed once from the server's duration, and the box counts down
                    // against it. Hours use the floored TotalHours, while minutes and seconds are
                    // components. For example, 26h 5m 3s shows as 26 hours, 5 minutes, 3 seconds.
                    var expiry = CEnvir.Now.Add(p.Duration);

                    DXMessageBox box = DXMessageBox.Show($"该角色最近已退出，请稍候.\n" +
                                $"持续时间: {Math.Floor(p.Duration.TotalHours):#,##0} 小时, {p.Duration.Minutes} 分钟, {p.Duration.Seconds} 秒", "开始游戏", DialogAction.None);

                    box.ProcessAction = () =>
                    {
                        // Once the expiry passes, the game start is retried if still allowed. The
                        // action is then removed, so the retry runs at most once.
                        if (CEnvir.Now > expiry)
                        {
                            if (select.SelectBox.CanStartGame)
                                select.SelectBox.StartGame();

                            box.ProcessAction = null;
                        }
                        else
                        {
                            TimeSpan duration = expiry - CEnvir.Now;

                            box.Label.Text = $"该角色最近已退出，请稍候.\n" +
                                             $"持续时间: {Math.Floor(duration.TotalHours):#,##0} 小时, {duration.Minutes:#,##0} 分钟, {duration.Seconds} 秒";
                        }
                    };
                    break;
            }

            // The start flag is cleared after every result, including ones with no case in the
            // switch.
            select.SelectBox.StartGameAttempted = false;
        }
    }
}
