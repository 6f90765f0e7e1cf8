/*
 * Acts as the scene between character selection and the game world: it shows a background, a
 * notice panel, a start button and a hidden loading label, and keeps reconnecting while the game
 * stage has no live server connection. Process runs each frame and starts an asynchronous TCP
 * connect at most once every five seconds. Connecting finishes that attempt off the frame loop and
 * hands the socket to CEnvir.Connection. Clicking the start button or pressing Enter on it swaps
 * the panel for the loading text and enqueues a StartGame packet built from the session values
 * held in CEnvir.
 */
using System;
using System.Net.Sockets;
using Library;
using Library.Network.ClientPackets;
using Client.Controls;
using Client.Envir;
using SingleInstance;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Font = Client.Controls.Font;

namespace Client.Scenes
{
    public sealed class SelectToGame:DXScene
    {

        /// <summary>
        /// Replaced on every retry, so a late callback can compare its own client against this one
        /// and see whether it is stale.
        /// </summary>
        public TcpClient ConnectingClient;
        /// <summary>
        /// Earliest time the next connection attempt may begin.
        /// </summary>
        private DateTime ConnectionTime;

        public DXImageControl bgImage;
        public DXLabel message;

        public DXButton buttonImage;
        public DXLabel loginText;

        public override void Process()
        {
            base.Process();

            if (CEnvir.Stage != GameStage.Game)
                return;

            // Without an address and a nonzero port there is nothing to connect to.
            if (CEnvir.IPAddress == null || CEnvir.IPAddress == string.Empty || CEnvir.Port == 0)
                return;

            // After a version mismatch, any pending attempt is closed and no further attempts are
            // made.
            if (CEnvir.WrongVersion)
            {
                if (ConnectingClient != null)
                {
                    ConnectingClient.Close();
                    ConnectingClient = null;
                }
                return;
            }

            if (CEnvir.Connection != null && CEnvir.Connection.ServerConnected)
                return;

            // Throttles retries: an attempt started at time t blocks new ones until t plus five
            // seconds.
            if (CEnvir.Now < ConnectionTime) return;

            // An attempt still unfinished after five seconds is abandoned here, and its callback
            // then fails or fails the identity check.
            ConnectingClient?.Close();
            ConnectingClient = new TcpClient();
            // The client is passed as the async state so the callback knows which attempt
            // completed.
            ConnectingClient.BeginConnect(CEnvir.IPAddress, CEnvir.Port, Connecting, ConnectingClient);
            ConnectionTime = CEnvir.Now.AddSeconds(5);
        }


        /// <summary>
        /// Runs when BeginConnect completes, outside the frame loop.
        /// </summary>
        private void Connecting(IAsyncResult result)
        {
            try
            {
                TcpClient client = (TcpClient)result.AsyncState;
                // EndConnect throws when the connect failed or the client was closed; the empty
                // catch swallows that, and the next Process call retries.
                client.EndConnect(result);

                if (!client.Connected) return;

                // A newer attempt has replaced this one, so this socket is dropped instead of
                // becoming the connection.
                if (client != ConnectingClient)
                {
                    client.Close();
                    return;
                }

                // Pushes the next allowed attempt five seconds ahead while the new connection
                // takes over.
                ConnectionTime = CEnvir.Now.AddSeconds(5);
                ConnectingClient = null;
                CEnvir.Connection = new CConnection(client);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 开始
        /// </summary>
        void Start()
        {
            // Moves the scene by half the screen size, for example left 960 and up 540 on a
            // 1920x1080 screen.
            transform.localPosition = transform.localPosition - new Vector3(Screen.width / 2, -Screen.height / 2);
        }
        protected override void Awake()
        {
            base.Awake();

            Envir.DXSoundManager.Play(SoundIndex.LoginMusic);

            name = "SelectToGame";
            //是否开始游戏
            SingleInstance<Helpers>.instance.IsStartGame = false;
            SingleInstance<Helpers>.instance.IsLoadOver = false;
            //游戏背景
            RawImage parent = PoolManager.Instance.Get(PoolManager.Instance.ImageObj).GetComponent<RawImage>();
            parent.gameObject.name = "bgImage";
            parent.transform.SetParent(this.transform);
            parent.texture = Resources.Load<Texture2D>("UI/background/LoadBackGround");
            parent.SetNativeSize();
            // Centres the 1920-wide background on the game width: with a width of 1280, x is
            // -(1920-1280)/2 = -320.
            parent.transform.localPosition = new Vector3(-(1920 - Config.GameSize.x) / 2, 0, 0);
            parent.color = Color.white;

            //创建窗口背景
            bgImage = Envir.DXManager.InitObject<DXImageControl>();
            bgImage.Parent = this;
            //窗口背景
            bgImage.Index = 8132;
            bgImage.LibraryFile = LibraryFile.Interface3;
            // Centres the panel in the scene using the size it takes from its image index.
            bgImage.Location = new Vector2Int((Size.x - this.bgImage.Size.x) / 2, (Size.y - this.bgImage.Size.y) / 2);

            //开始游戏
            buttonImage = Envir.DXManager.InitObject<DXButton>();
            buttonImage.Parent = this;
            buttonImage.Index = 165;
            buttonImage.LibraryFile = LibraryFile.Interface2;
            // Places the button at a fixed offset inside the panel, so it moves with the panel.
            buttonImage.Location = new Vector2Int(bgImage.Location.x + 128, bgImage.Location.y + 414);
            // The click and Enter handlers do the same steps; a change to one must be made to the
            // other.
            buttonImage.MouseClick += (o, e) =>
            {
                bgImage.Visible = false;
                buttonImage.Visible = false;
                // loginText is created further down, but this handler runs only after Awake has
                // finished, so the field is set by then.
                loginText.Visible = true;
                StartGame data = new StartGame
                {
                    SessionID = CEnvir.SessionID,
                    TOMKey = CEnvir.TOMKey,
                    Name = CEnvir.Name,
                    LoginID = Envir.CEnvir.LoginID
            };



                Envir.CEnvir.Enqueue(data);
                SingleInstance<Helpers>.instance.IsStartGame = true;
            };
            buttonImage.KeyDown += (o, e) =>
            {
                if (e == KeyCode.Return || e == KeyCode.KeypadEnter)
                {
                    bgImage.Visible = false;
                    buttonImage.Visible = false;
                    loginText.Visible = true;
                    StartGame data = new StartGame
                    {
                        SessionID = CEnvir.SessionID,
                        TOMKey = CEnvir.TOMKey,
                        Name = CEnvir.Name,
                        LoginID = Envir.CEnvir.LoginID
                    };



                    Envir.CEnvir.Enqueue(data);
                    SingleInstance<Helpers>.instance.IsStartGame = true;
                }
            };
            //不可用按钮
            buttonImage.Enabled = false;

            //加载功能提示语
            loginText = Envir.DXManager.InitObject<DXLabel>();
            loginText.Parent = this;
            loginText.DrawFormat = TextAnchor.MiddleCenter;
            loginText.Font = new Font(CEnvir.font, CEnvir.FontSize(14f));
            loginText.ForeColour = Color.white;
            loginText.Text = $"正在加载中,请稍后......";
            // Centres the label horizontally, 100 pixels above the bottom edge.
            loginText.Location = new Vector2Int((Size.x - this.loginText.Size.x) / 2, Size.y - this.loginText.Size.y - 100);
            loginText.Visible = false;

            //创建提示语
            message = Envir.DXManager.InitObject<DXLabel>();
            message.Parent = bgImage;
            message.AutoSize = false;
            // The message is a child of the panel and fills its size, offset by (5, 20).
            message.Size = this.bgImage.Size;
            message.Location = new Vector2Int(5, 20);
            message.DrawFormat = TextAnchor.MiddleCenter;
            message.Font = new Font(CEnvir.font, CEnvir.FontSize(14f));
            message.ForeColour = Color.white;
            message.Text = "抵制不良游戏，拒绝盗版游戏。\n注意自我保护，谨防上当受骗。\n适度游戏益脑，沉迷游戏伤身。\n合理安排时间，享受健康生活。";
        }

        public SelectToGame(Vector2Int size) : base(size)
        {
        }

        #region IDisposable

        /// <summary>
        /// Each control is disposed only if it has not been disposed already, and its field is then
        /// nulled so a repeated call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (bgImage != null)
                {
                    if (!bgImage.IsDisposed)
                        bgImage.Dispose();

                    bgImage = null;
                }

                if (message != null)
                {
                    if (!message.IsDisposed)
                        message.Dispose();

                    message = null;
                }

                if (buttonImage != null)
                {
                    if (!buttonImage.IsDisposed)
                        buttonImage.Dispose();

                    buttonImage = null;
                }

                if (loginText != null)
                {
                    if (!loginText.IsDisposed)
                        loginText.Dispose();

                    loginText = null;
                }
            }
        }

        #endregion
    }
}
