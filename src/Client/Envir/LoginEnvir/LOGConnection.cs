/*
 * Runs the client side of the login server connection: incoming packets are dispatched to the
 * matching Process overload, which updates the login or select scene, shared CEnvir/Config state,
 * or the Globals data lists. The flow goes version check, then login, then zone selection. A
 * ServerConfiguration packet starts a background thread that decodes one compressed blob into each
 * Load* packet in a fixed order and feeds them through the same Process overloads, reporting
 * progress through Config.ProgressBarNumber. When the load finishes it sends SelectZone, and
 * SelectZoneok unloads this connection through LOGEnvir. Disconnect and Process(Disconnect) share
 * the ISLogin flag so that only one disconnect message box is shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Client.Controls;
using Client.Scenes;
using Library;
using Library.MyDrawing;
using Library.Network;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Library.Network.GeneralPackets;
using Library.SystemModels;
using Newtonsoft.Json;
using SingleInstance;
using UnityEngine.UI;

namespace Client.Envir.LoginEnvir
{
    public sealed class LOGConnection : BaseConnection
    {
        /// <summary>
        /// Idle timeout reported to the base connection: twenty minutes.
        /// </summary>
        protected override TimeSpan TimeOutDelay { get { return TimeSpan.FromMinutes(20); } }
        /// <summary>
        /// Last value received in a PingResponse packet.
        /// </summary>
        public int Ping;
        /// <summary>
        /// Becomes true once the server's Connected packet has been handled.
        /// </summary>
        public bool ServerConnected { get; set; }
        /// <summary>
        /// Packet kept for the loader thread; its msg holds the Base64, compressed data read by
        /// ThreadTest1.
        /// </summary>
        private ServerConfiguration serverConfiguration;
        /// <summary>
        /// Thread that runs ThreadTest1; it must be non-null for the loader to send SelectZone and
        /// end itself.
        /// </summary>
        private Thread childThread;

        /// <summary>
        /// Chooses which message Disconnect shows while in the Login stage: false gives the timeout
        /// text, true gives the logged-out text.
        /// </summary>
        internal bool NotBouncing;

        public LOGConnection(TcpClient client) : base(client)
        {
            // The exception handler is attached before BeginReceive, so errors raised while
            // receiving are also saved.
            OnException += (o, e) => CEnvir.SaveError(e.ToString());
            UpdateTimeOut();
            AdditionalLogging = true;
            BeginReceive();
        }
        
        /// <summary>
        /// Disconnects at once; there is no separate graceful path for this connection.
        /// </summary>
        public override void TryDisconnect()
        {
            Disconnect();
        }

        /// <summary>
        /// Tears down the socket first and then clears shared state. The LoginScene is told only if
        /// this is still the current LOGEnvir connection, so a connection already detached by
        /// LOGEnvir.Unload skips that step.
        /// </summary>
        public override void Disconnect()
        {
            base.Disconnect();
            if (LOGEnvir.Connection == this)
            {
                LOGEnvir.Connection = null;
                LoginScene scene = DXControl.ActiveScene as LoginScene;
                if (scene != null)
                {
                    scene.Disconnected();
                }
            }

            // A server Disconnect packet sets ISLogin and shows its own reason box, so this
            // generic box appears only for drops the server did not announce.
            if (CEnvir.Stage == GameStage.Login&& !ISLogin)
            {
                if (!NotBouncing)
                {
                    DXMessageBox.Show("与服务器断开连接\n原因：连接超时.", "断开连接", DialogAction.ReturnToLogin);
                }
                else
                {
                    DXMessageBox.Show("已注销，请重新登录.", "注销", DialogAction.ReturnToLogin);
                }
                CEnvir.Stage = GameStage.None;

            }
            // Cleared again only when this is still the current connection.
            if (LOGEnvir.Connection == this)
                LOGEnvir.Connection = null;
            // Runs on every disconnect, whatever the stage.
            CEnvir.Storage = null;
        }
        
        /// <summary>
        /// The packet argument is ignored; the connection is closed without sending it.
        /// </summary>
        public override void TrySendDisconnect(Packet p)
        {
            Disconnect();
        }

        #region Packets

        /// <summary>
        /// Stops the connection and drops the shared reference without calling Disconnect, so no
        /// message box or scene notification follows.
        /// </summary>
        public void Process(TimedOut p)
        {
            CEnvir.StopConnection = true;
            
            LOGEnvir.Connection = null;
        }


        public void Process(Disconnect p)
        {
            // Set before the stage check so that the later Disconnect call does not stack its
            // generic box on top of the reason box shown here.
            ISLogin = true;
            Disconnecting = true; //Send all before close;
            // Outside the Login stage the flags are still set, but the connection is not closed
            // here.
            if (CEnvir.Stage != GameStage.Login)
            {
                return;
            }
            switch (p.Reason)
            {
                // A reason value of zero is treated as unknown.
                case 0:
                    DXMessageBox.Show("与服务器断开连接\n原因: 未知", "断开连接", DialogAction.ReturnToLogin);
                    break;
                case DisconnectReason.TimedOut:
                    DXMessageBox.Show("与服务器断开连接\n原因: 连接超时.", "断开连接", DialogAction.ReturnToLogin);
                    break;
                case DisconnectReason.ServerClosing:
                    DXMessageBox.Show("与服务器断开连接\n原因: 服务器关闭.", "断开连接", DialogAction.ReturnToLogin);
                    break;
                case DisconnectReason.AnotherUser:
                    DXMessageBox.Show("与服务器断开连接\n原因: 另一个用户登录了您的帐号.", "断开连接", DialogAction.ReturnToLogin);
                    break;
                case DisconnectReason.AnAdministrator:
                    DXMessageBox.Show("与服务器断开连接\n原因: 管理员登录到您的帐号.", "断开连接", DialogAction.ReturnToLogin);
                    break;
                case DisconnectReason.Banned:
                    DXMessageBox.Show("与服务器断开连接\n原因: 您已经被禁止.", "断开连接", DialogAction.ReturnToLogin);
                    break;
                case DisconnectReason.ServerCrashed:
                    DXMessageBox.Show("与服务器断开连接\n原因: 服务器崩溃.", "断开连接", DialogAction.ReturnToLogin);
                    break;
                default:
                    // Any other reason throws before Disconnect runs, which leaves the connection
                    // open.
                    throw new ArgumentOutOfRangeException();
            }
            Disconnect();

            if (this == LOGEnvir.Connection)
                LOGEnvir.Connection = null;

            CEnvir.Stage = GameStage.None;
        }
        /// <summary>
        /// Echoes a Connected packet back to the server and passes the packet's key to the SDK
        /// manager.
        /// </summary>
        public void Process(Connected p)
        {
            Enqueue(new Connected());
            ServerConnected = true;
            SDKManager.instance.PassWord = p.key;
        }
        public void Process(CheckVersion p)
        {
        }

        /// <summary>
        /// The version was accepted: this sends the platform channel ID and then shows the login
        /// box if the login scene is active.
        /// </summary>
        public void Process(GoodVersion p)
        {
            Enqueue(new GameChannels() { Channels = Config.PlatFormID });
            LoginScene scene = DXControl.ActiveScene as LoginScene;

            if (scene != null)
            {
                scene.ShowLogin();
            }
        }

        /// <summary>
        /// Answers a server ping with a ping of its own.
        /// </summary>
        public void Process(Ping p)
        {
            Enqueue(new Ping());
        }

        public void Process(PingResponse p)
        {
            Ping = p.Ping;
        }

        public void Process(SenAnnounce p)
        {
            NoticeDataManager.instance.Init(p);
        }

        /// <summary>
        /// Handles the account-creation result. Result values not listed in the switch are ignored
        /// without any message.
        /// </summary>
        public void Process(NewAccount p)
        {
            LoginScene scene = DXControl.ActiveScene as LoginScene;

            if (scene == null) return;

            // Cleared before the switch so that any reply lets the user submit again.
            scene.AccountBox.CreateAttempted = false;

            switch (p.Result)
            {
                //Failed To Create
                case NewAccountResult.Disabled:
                    scene.AccountBox.Clear();
                    DXMessageBox.Show("当前已禁用帐号创建.", "帐号创建");
                    break;
                case NewAccountResult.BadEMail:
                    scene.AccountBox.EMailTextBox.SetFocus();
                    DXMessageBox.Show("电子邮件地址是不可接受的.", "帐号创建");
                    break;
                case NewAccountResult.BadPassword:
                    scene.AccountBox.Password1TextBox.SetFocus();
                    DXMessageBox.Show("密码不可接受.", "帐号创建");
                    break;
                case NewAccountResult.BadRealName:
                    DXMessageBox.Show("实名不能接受.", "帐号创建");
                    break;
                case NewAccountResult.ExistingAccount:
                    scene.AccountBox.EMailTextBox.TextBox.GetComponent<InputField>().text = string.Empty;
                    scene.AccountBox.EMailTextBox.SetFocus();
                    DXMessageBox.Show("电子邮件地址已被使用.", "帐号创建");
                    break;
                case NewAccountResult.UseInviteEMail:
                    DXMessageBox.Show("不接受推荐人的电子邮件地址.", "帐号创建");
                    break;
                case NewAccountResult.InvalidInviteEMail:
                    DXMessageBox.Show("未找到推荐人的电子邮件地址.", "帐号创建");
                    break;
                case NewAccountResult.InviterNotActivated:
                    scene.AccountBox.EMailTextBox.SetFocus();
                    DXMessageBox.Show("推荐人的电子邮件地址尚未激活.", "帐号创建");
                    break;

                //Created
                case NewAccountResult.Success:
                    // On success the new credentials are copied into the login box, so the user
                    // can log in without retyping them.
                    scene.LoginBox.EMailTextBox.TextBox.GetComponent<InputField>().text = scene.AccountBox.EMailTextBox.TextBox.GetComponent<InputField>().text;
                    scene.LoginBox.PasswordTextBox.TextBox.GetComponent<InputField>().text = scene.AccountBox.Password1TextBox.TextBox.GetComponent<InputField>().text;
                    scene.AccountBox.Clear();
                    DXMessageBox.Show("您的帐号已成功创建.", "帐号创建");
                    break;
            }
        }

        /// <summary>
        /// Handles the login result. Failures focus the offending field and show a message, and
        /// success moves the client to the Login stage and loads the server list.
        /// </summary>
        public void Process(Library.Network.ServerPackets.Login p)
        {
            LoginScene scene = DXControl.ActiveScene as LoginScene;

            if (scene == null) return;

            // Reset first, so a new attempt can be made whatever the result.
            scene.LoginBox.LoginAttempted = false;

            switch (p.Result)
            {
                //Failed
                case LoginResult.Disabled:
                    DXMessageBox.Show("当前登录被禁用.", "登录");
                    break;
                case LoginResult.BadEmail:
                    scene.LoginBox.EMailTextBox.SetFocus();
                    DXMessageBox.Show("用户名不可接受.", "登录");
                    break;
                case LoginResult.BadPassword:
                    scene.LoginBox.PasswordTextBox.SetFocus();
                    DXMessageBox.Show("当前密码不可接受.", "登录");
                    break;
                case LoginResult.WrongEmail:
                    scene.LoginBox.EMailTextBox.SetFocus();
                    DXMessageBox.Show("帐号不存在.", "登录");
                    break;
                case LoginResult.NotActivated:
                    scene.ShowActivationBox(scene.LoginBox);
                    break;
                case LoginResult.WrongPassword:
                    scene.LoginBox.PasswordTextBox.SetFocus();
                    DXMessageBox.Show("密码错误.", "登录");
                    break;
                case LoginResult.Banned:
                    // Expiry is computed from the local clock plus the remaining ban duration sent
                    // by the server.
                    DateTime expiry = CEnvir.Now.Add(p.Duration);
                    // Hours come from the floor of TotalHours, while minutes and seconds are the
                    // remainders. For example, 27h 5m 3s gives "27 hours, 5 minutes, 3 seconds",
                    // and 1234 hours prints as "1,234".
                    DXMessageBox box = DXMessageBox.Show(string.Format("此账号已被禁止.\n\n原因: {0}\n到期日: {1}\n持续时间: {2:#,##0} 小时, {3} 分钟, {4} 秒", p.Message, expiry, Math.Floor(p.Duration.TotalHours), p.Duration.Minutes, p.Duration.Seconds), "登录");

                    // The box calls this action repeatedly. It refreshes the countdown, and once
                    // expiry has passed it retries the login if allowed and removes itself so that
                    // the retry happens only once.
                    box.ProcessAction = () =>
                    {
                        if (CEnvir.Now > expiry)
                        {
                            if (scene.LoginBox.CanLogin)
                                scene.LoginBox.Login();

                            box.ProcessAction = null;
                            return;
                        }

                        TimeSpan duration = expiry - CEnvir.Now;
                        box.Label.Text = string.Format("此账号已被禁止.\n\n原因: {0}\n到期日: {1}\n持续时间: {2:#,##0} 小时, {3} 分钟, {4} 秒", p.Message, expiry, Math.Floor(duration.TotalHours), duration.Minutes, duration.Seconds);
                    };
                    break;
                case LoginResult.AlreadyLoggedIn:
                    scene.LoginBox.EMailTextBox.SetFocus();
                    DXMessageBox.Show("帐号正在使用中，请稍后再试.", "登录", DialogAction.ReturnToLogin);
                    break;
                case LoginResult.ResetNeeded:
                    scene.LoginBox.EMailTextBox.SetFocus();
                    DXMessageBox.Show("帐号目前正在使用中\n新密码已发送至电子邮件地址..", "登录", DialogAction.ReturnToLogin);
                    break;
                case LoginResult.Administrator:
                    scene.LoginBox.EMailTextBox.SetFocus();
                    DXMessageBox.Show("帐号当前正由管理员使用", "登录", DialogAction.ReturnToLogin);
                    break;

                //Logged In
                case LoginResult.Success:
                    // The active scene is fetched again, and the method returns without changes if
                    // it is no longer a LoginScene.
                    LoginScene Newscene = DXControl.ActiveScene as LoginScene;
                    if (Newscene == null) return;
                    scene.SDKLogin.gameObject.SetActive(false);
                    CEnvir.Stage = GameStage.Login;
                    if (Config.RememberDetails)
                    {
                        Config.RememberedEMail = Newscene.LoginBox.EMailTextBox.TextBox.GetComponent<InputField>().text;
                        Config.RememberedPassword = Newscene.LoginBox.PasswordTextBox.TextBox.GetComponent<InputField>().text;
                    }

                    // The session ID from this reply is later replaced by the one in SelectZoneok.
                    CEnvir.SessionID = p.SessionID;

                    ServerDataManager.instance.Init(p);
                    Newscene.NoticeImage.gameObject.SetActive(false);
                    Newscene.getServer();
                    Newscene.ChoiceServerBox?.choiceServer.Init();
                    break;
                default:
                    // An unlisted result value throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Zone selection was accepted, but it takes effect only while the SelectScene is active.
        /// The session ID and TOMKey are stored, the stage moves to Select, and LOGEnvir.Unload
        /// then disconnects this connection. Because Unload clears the shared reference first and
        /// the stage is no longer Login, that disconnect shows no message box.
        /// </summary>
        public void Process(SelectZoneok p)
        {
            SelectScene scene = DXControl.ActiveScene as SelectScene;
            if (scene == null) return;
            scene.SelectBox.Visible = true;
            CEnvir.SessionID = p.SessionID;
            CEnvir.TOMKey = p.TOMKey;
            CEnvir.Stage = GameStage.Select;
            LOGEnvir.Unload();
        }
        /// <summary>
        /// Handles the password-change result in the same way as the login reply; unlisted results
        /// are ignored.
        /// </summary>
        public void Process(ChangePassword p)
        {
            LoginScene scene = DXControl.ActiveScene as LoginScene;

            if (scene == null) return;

            scene.ChangeBox.ChangeAttempted = false;

            switch (p.Result)
            {
                //Failed
                case ChangePasswordResult.Disabled:
                    scene.ChangeBox.Clear();
                    DXMessageBox.Show("更改密码当前已禁用.", "更改密码");
                    break;
                case ChangePasswordResult.BadEMail:
                    scene.ChangeBox.EMailTextBox.SetFocus();
                    DXMessageBox.Show("电子邮件不可接受.", "更改密码");
                    break;
                case ChangePasswordResult.BadCurrentPassword:
                    scene.ChangeBox.CurrentPasswordTextBox.SetFocus();
                    DXMessageBox.Show("当前密码不可接受.", "更改密码");
                    break;
                case ChangePasswordResult.BadNewPassword:
                    scene.ChangeBox.NewPassword1TextBox.SetFocus();
                    DXMessageBox.Show("新密码不可接受.", "更改密码");
                    break;
                case ChangePasswordResult.WrongEmail:
                    scene.ChangeBox.EMailTextBox.SetFocus();
                    DXMessageBox.Show("帐号不存在.", "更改密码");
                    break;
                case ChangePasswordResult.NotActivated:
                    scene.ShowActivationBox(scene.ChangeBox);
                    break;
                case ChangePasswordResult.WrongPassword:
                    scene.ChangeBox.CurrentPasswordTextBox.SetFocus();
                    DXMessageBox.Show("密码错误.", "更改密码");
                    break;
                case ChangePasswordResult.Banned:
                    DateTime expiry = CEnvir.Now.Add(p.Duration);
                    DXMessageBox box = DXMessageBox.Show(string.Format("此账号已被禁止.\n\n原因: {0}\n到期日: {1}\n持续时间: {2:#,##0} 小时, {3} 分钟, {4} 秒", p.Message, expiry, Math.Floor(p.Duration.TotalHours), p.Duration.Minutes, p.Duration.Seconds), "更改密码");

                    // The countdown works as in the login ban: when expiry passes, the change is
                    // retried once if allowed, and the action is cleared.
                    box.ProcessAction = () =>
                    {
                        if (CEnvir.Now > expiry)
                        {
                            if (scene.ChangeBox.CanChange)
                                scene.ChangeBox.Change();

                            box.ProcessAction = null;
                            return;
                        }

                        TimeSpan duration = expiry - CEnvir.Now;
                        box.Label.Text = string.Format("此账号已被禁止.\n\n原因: {0}\n到期日: {1}\n持续时间: {2:#,##0} 小时, {3} 分钟, {4} 秒", p.Message, expiry, Math.Floor(duration.TotalHours), duration.Minutes, duration.Seconds);
                    };
                    break;

                //Changed
                case ChangePasswordResult.Success:
                    scene.ChangeBox.Clear();
                    DXMessageBox.Show("密码修改成功.", "更改密码");
                    break;
            }
        }

        /// <summary>
        /// A null payload leaves the existing map list untouched. Otherwise the list is cleared,
        /// and each entry is converted through ToMapInfo; this method does not add the new object
        /// to any list itself.
        /// </summary>
        public void Process(LoadMapInfo p)
        {
            if (p.MapInfos == null) return;
            Globals.MapInfoList.Clear();
            for (int i = 0; i < p.MapInfos.Count; i++)
            {
                Library.SystemModels.MapInfo mapInfo = new Library.SystemModels.MapInfo();
                mapInfo.ToMapInfo(p.MapInfos[i]);
            }
        }

        /// <summary>
        /// Depends on Globals.MapInfoList already being loaded, which the loader thread guarantees
        /// by processing maps first. Neither NPCInfoList nor MapRegionList is cleared here, so
        /// repeated calls append.
        /// </summary>
        public void Process(LoadnPCInfos p)
        {
            if (p.nPCInfos == null) return;

            for (int i = 0; i < p.nPCInfos.Count; i++)
            {
                NPCInfo itemInfo = new NPCInfo { Index = p.nPCInfos[i].Index };
                // Each NPC gets its own new region, whose index is the NPC's region value.
                MapRegion maproom = new MapRegion();
                Globals.MapRegionList.Add(maproom);
                
                maproom.Index = p.nPCInfos[i].Region;
                maproom.PointList = new List<Point>();
                // Finds the first map whose index matches the NPC's map. If none matches, the
                // region's Map stays unset and PointList stays empty.
                for (int j = 0; j < Globals.MapInfoList.Count; j++)
                {
                    if (Globals.MapInfoList[j].Index == p.nPCInfos[i].MapIndex)
                    {
                        maproom.Map = Globals.MapInfoList[j];
                        maproom.PointList.Add(p.nPCInfos[i].Location);
                        break;
                    }
                }
                itemInfo.Region = maproom;
                itemInfo.Image = p.nPCInfos[i].Image;
                itemInfo.NPCName = p.nPCInfos[i].NPCName;
                itemInfo.Location = p.nPCInfos[i].Location;
                itemInfo.sellTypeNums = p.nPCInfos[i].sellTypeNums;
                // Quest lists start empty and are not filled by this method.
                itemInfo.StartQuests = new List<QuestInfo>();
                itemInfo.FinishQuests = new List<QuestInfo>();
                Globals.NPCInfoList.Add(itemInfo);
                            
            }
        }

        /// <summary>
        /// Copies each client item record into a new ItemInfo and appends it; the item list is not
        /// cleared first. A null payload leaves both the list and GoldInfo unchanged.
        /// </summary>
        public void Process(LoadItemInfo p)
        {
            if (p.ItemInfos != null)
            {
                foreach (ClientItemInfo t in p.ItemInfos)
                {
                    ItemInfo itemInfo = new ItemInfo
                    {
                        Index = t.Index,
                        ItemName = t.ItemName,
                        ItemType = t.ItemType,
                        RequiredClass = t.RequiredClass,
                        RequiredGender = t.RequiredGender,
                        RequiredType = t.RequiredType,
                        RequiredAmount = t.RequiredAmount,
                        Shape = t.Shape,
                        Effect = t.Effect,
                        Image = t.Image,
                        Durability = t.Durability,
                        Price = t.Price,
                        Weight = t.Weight,
                        StackSize = t.StackSize,
                        StartItem = t.StartItem,
                        SellRate = t.SellRate,
                        CanRepair = t.CanRepair,
                        CanSell = t.CanSell,
                        CanStore = t.CanStore,
                        CanTrade = t.CanTrade,
                        CanDrop = t.CanDrop,
                        CanDeathDrop = t.CanDeathDrop,
                        Description = t.Description,
                        Rarity = t.Rarity,
                        CanAutoPot = t.CanAutoPot,
                        BuffIcon = t.BuffIcon,
                        PartCount = t.PartCount,
                        Set = t.Set,
                        Drops = t.Drops,
                        Stats = t.stats,
                        WishGlod = t.WishGlod,
                        RemoveGemStoneGlod = t.RemoveGemStoneGlod,
                        holeNum = t.holeNum,
                        composeGlod = t.composeGlod,
                        nextName = t.nextName,
                        Stdmode = t.Stdmode
                    };
                    
                    Globals.ItemInfoList.Add(itemInfo);
                }

                // Picks the first item with the Gold effect anywhere in the list, or null if there
                // is none.
                Globals.GoldInfo = Globals.ItemInfoList.FirstOrDefault(x => x.Effect == ItemEffect.Gold);
           }
        }

        public void Process(LoadMonsterInfo p)
        {
            // Same pattern as the map load: return on null, otherwise clear the list and convert
            // each entry with ToMonsterInfo.
            if (p.MonsterInfo == null) return;
             Globals.MonsterInfoList.Clear();
            for (int i = 0; i < p.MonsterInfo.Count; i++)
            {
                MonsterInfo monsterInfo = new MonsterInfo();
                monsterInfo.ToMonsterInfo(p.MonsterInfo[i]);
            }
        }

        public void Process(LoadMagicInfo p)
        {
            if (p.MagicInfo != null)
            {
                // Replaces the whole list with the packet's list object instead of copying entries
                // into it.
                Globals.MagicInfoList = p.MagicInfo;
            }
        }

        /// <summary>
        /// The companion, level, skill, castle, region, movement and store loaders below all follow
        /// the same pattern: skip on null, otherwise clear the target Globals list and convert each
        /// entry.
        /// </summary>
        public void Process(LoadCompanionInfo p)
        {
            if (p.CompanionInfo != null)
            {
                Globals.CompanionInfoList.Clear();
                for (int i = 0; i < p.CompanionInfo.Count; i++)
                {
                    CompanionInfo monsterInfo = new CompanionInfo();
                    monsterInfo.ToCompanionInfo(p.CompanionInfo[i]);
                }
            }
        }

        public void Process(LoadCompanionLevelInfo p)
        {
            if (p.CompanionLevelInfo != null)
            {
                Globals.CompanionLevelInfoList.Clear();
                for (int i = 0; i < p.CompanionLevelInfo.Count; i++)
                {
                    CompanionLevelInfo monsterInfo = new CompanionLevelInfo();
                    monsterInfo.ToCompanionLevelInfo(p.CompanionLevelInfo[i]);
                }
            }
        }

        public void Process(LoadCompanionSkillInfo p)
        {
            if (p.CompanionSkillInfo != null)
            {
                Globals.CompanionSkillInfoList.Clear();
                for (int i = 0; i < p.CompanionSkillInfo.Count; i++)
                {
                    CompanionSkillInfo monsterInfo = new CompanionSkillInfo();
                    monsterInfo.ToCompanionSkillInfo(p.CompanionSkillInfo[i]);
                }
            }
        }

        public void Process(LoadCastleInfo p)
        {
            if (p.CastleInfo != null)
            {
                Globals.CastleInfoList.Clear();
                for (int i = 0; i < p.CastleInfo.Count; i++)
                {
                    CastleInfo monsterInfo = new CastleInfo();
                    monsterInfo.ToCastleInfo(p.CastleInfo[i]);
                }
            }
        }

        public void Process(LoadMapRegion p)
        {
            if (p.MapRegion != null)
            {
                // This clears MapRegionInfoList, which is a different list from the MapRegionList
                // filled by the NPC loader.
                Globals.MapRegionInfoList.Clear();
                for (int i = 0; i < p.MapRegion.Count; i++)
                {
                    MapRegion monsterInfo = new MapRegion();
                    monsterInfo.ToMapRegion(p.MapRegion[i]);
                }
            }
        }

        public void Process(LoadMovementInfo p)
        {
            if (p.MovementInfo != null)
            {
                Globals.MovementInfoList.Clear();
                for (int i = 0; i < p.MovementInfo.Count; i++)
                {
                    MovementInfo monsterInfo = new MovementInfo();
                    monsterInfo.ToMonsterInfo(p.MovementInfo[i]);
                }
            }
        }

        public void Process(LoadClientStoreInfo p)
        {
            if (p.ClientStoreInfo != null)
            {
                Globals.StoreInfoList.Clear();
                for (int i = 0; i < p.ClientStoreInfo.Count; i++)
                {
                    StoreInfo monsterInfo = new StoreInfo();
                    monsterInfo.ToStoreInfo(p.ClientStoreInfo[i]);
                }
            }
        }

        /// <summary>
        /// Requires the SelectScene to be active. It resets the progress bar to zero, shows the
        /// loading bar and label, stores the packet and starts ThreadTest1 on a new thread, so the
        /// data is decoded off the calling thread.
        /// </summary>
        public void Process(ServerConfiguration p)
        {
            Config.ProgressBarNumber = 0;
            SelectScene scene = DXControl.ActiveScene as SelectScene;
            scene.ExperienceBars.Visible = true;
            scene.ExperienceLabel.Visible = true;
            scene.ExperienceLabel.Text = "加载中:0%";
            serverConfiguration = p;
            ThreadStart fir = new ThreadStart(ThreadTest1);
            childThread = new Thread(fir);//创建线程
            childThread.Start();//启动线程执行
        }

        /// <summary>
        /// Runs on the loader thread. The msg text is Base64-decoded, decompressed, and read
        /// section by section. The read order must match the order in which the sections were
        /// written, because each ReadObject call continues from where the previous one stopped.
        /// </summary>
        public void ThreadTest1() //子线程要执行的内容
        {
            while (serverConfiguration != null)
            {

                using (MemoryStream stream = new MemoryStream(Packet.Decompress(Convert.FromBase64String(serverConfiguration.msg))))
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    LoadMapInfo serverMaps = new LoadMapInfo();
                    Packet.ReadObject(reader, serverMaps,false);
                    Process(serverMaps);
                    // Progress is the fraction of the stream already consumed. For example, 250
                    // bytes read out of 1000 gives 0.25.
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;

                    LoadnPCInfos serverNPCs = new LoadnPCInfos();
                    Packet.ReadObject(reader, serverNPCs,false);
                    Process(serverNPCs);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;

                    LoadItemInfo serverItems = new LoadItemInfo();
                    Packet.ReadObject(reader, serverItems,false);
                    Process(serverItems);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;

                    LoadMonsterInfo serverMonsters = new LoadMonsterInfo();
                    Packet.ReadObject(reader, serverMonsters,false);
                    Process(serverMonsters);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;

                    LoadMagicInfo serverMagicInfo = new LoadMagicInfo();
                    Packet.ReadObject(reader, serverMagicInfo, false);
                    Process(serverMagicInfo);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;

                    LoadCompanionInfo serverCompanionInfo = new LoadCompanionInfo();
                    Packet.ReadObject(reader, serverCompanionInfo, false);
                    Process(serverCompanionInfo);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;

                    LoadCompanionLevelInfo serverCompanionLevelInfo = new LoadCompanionLevelInfo();
                    Packet.ReadObject(reader, serverCompanionLevelInfo, false);
                    Process(serverCompanionLevelInfo);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;


                    LoadCompanionSkillInfo serverCompanionSkillInfo = new LoadCompanionSkillInfo();
                    Packet.ReadObject(reader, serverCompanionSkillInfo, false);
                    Process(serverCompanionSkillInfo);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;

                    LoadCastleInfo serverCastleInfo = new LoadCastleInfo();
                    Packet.ReadObject(reader, serverCastleInfo, false);
                    Process(serverCastleInfo);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;

                    LoadMapRegion serverMapRegion = new LoadMapRegion();
                    Packet.ReadObject(reader, serverMapRegion, false);
                    Process(serverMapRegion);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;

                    LoadMovementInfo serverMovementInfo = new LoadMovementInfo();
                    Packet.ReadObject(reader, serverMovementInfo, false);
                    Process(serverMovementInfo);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;

                    LoadClientStoreInfo serverClientStoreInfo = new LoadClientStoreInfo();
                    Packet.ReadObject(reader, serverClientStoreInfo, false);
                    Process(serverClientStoreInfo);
                    Config.ProgressBarNumber = (float)reader.BaseStream.Position / (float)reader.BaseStream.Length;
                    // After the last section, the loader asks to enter the chosen zone and then
                    // aborts its own thread. The abort is what leaves the while loop, because
                    // serverConfiguration is never cleared.
                    if (childThread != null)
                    {
                        LOGEnvir.Enqueue(new Library.Network.ClientPackets.SelectZone() { LoginID = CEnvir.LoginID, ServerID = CEnvir.ServerID, id = CEnvir.FakeServerID});
                        childThread.Abort();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Set by Process(Disconnect) so that Disconnect does not show a second message box.
        /// </summary>
        private bool ISLogin;
    }
}
