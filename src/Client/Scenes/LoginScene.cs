// The login scene: connects to the login server, shows the login panels, notices and the server choice.
using System.Collections.Generic;
using Client.Controls;
using Client.Envir;
using Client.Envir.LoginEnvir;
using Client.Scenes.Views;
using Library;
using UnityEngine;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Client.Scenes
{
    /// <summary>
    /// Created at the start of login. Process keeps trying to connect until a connection exists,
    /// getServer shows the server choice after sign-in, and EnterGame disposes this scene and opens
    /// the select scene.
    /// </summary>
    public sealed class LoginScene : DXScene
    {
        public LoginView LoginView;
        public NoticeDialog NoticeBox;
        public ChoiceServerDialog ChoiceServerBox;
        public DXButton SDKLogin, NoticeImage, ChoiceServerbtn, StartButton;
        public LoginDialog LoginBox;
        public NewAccountDialog AccountBox;
        public ChangePasswordDialog ChangeBox;

        protected override void Awake()
        {
            base.Awake();
            name = "LoginScene";

            // The view is built from a prefab and parented with worldPositionStays false, so it
            // keeps its local layout. It starts inactive, and ShowLogin activates it.
            GameObject view = Instantiate(Resources.Load<GameObject>("Prefabs/LoginView"));
            view.name = "LoginView";
            view.transform.SetParent(transform, false);
            LoginView = view.GetComponent<LoginView>();
            view.SetActive(false);

            NoticeBox = DXManager.InitObject<NoticeDialog>();
            NoticeBox.Parent = this;
            NoticeBox.Visible = false;

            ChoiceServerBox = DXManager.InitObject<ChoiceServerDialog>();
            ChoiceServerBox.Parent = this;
            ChoiceServerBox.Visible = false;

            // Centred by subtracting the button width: a screen 1280 wide gives x = 580. SDKLogin
            // and StartButton share this spot.
            SDKLogin = NewButton("SDKLogin", "登录游戏", new Vector2Int((Size.x - 120) / 2, Size.y - 150));
            // A non-zero platform ID signs in through the SDK; zero falls back to the login panel.
            SDKLogin.MouseClick += (o, e) => { if (Config.PlatFormID != 0) SDKManager.instance.Login(); else ShowLogin(); };
            SDKLogin.Visible = false;

            NoticeImage = NewButton("NoticeImage", "公告", new Vector2Int(Size.x - 140, 20));
            NoticeImage.MouseClick += (o, e) => NoticeBox.Visible = !NoticeBox.Visible;

            ChoiceServerbtn = NewButton("ChoiceServerbtn", "选择服务器", new Vector2Int((Size.x - 120) / 2, Size.y - 200));
            ChoiceServerbtn.MouseClick += (o, e) => ChoiceServerBox.Visible = true;
            ChoiceServerbtn.Visible = false;

            StartButton = NewButton("StartButton", "进入游戏", new Vector2Int((Size.x - 120) / 2, Size.y - 150));
            StartButton.MouseClick += (o, e) => EnterGame();
            StartButton.Visible = false;

            LoginBox = NewBox<LoginDialog>();
            AccountBox = NewBox<NewAccountDialog>();
            ChangeBox = NewBox<ChangePasswordDialog>();

            // The stage stays None until the connect callback in Process sets it to Login.
            CEnvir.Stage = GameStage.None;
        }

        /// <summary>
        /// Every button is 120 wide and DefaultHeight tall, which is why the centred positions
        /// above subtract 120.
        /// </summary>
        private DXButton NewButton(string buttonName, string text, Vector2Int location)
        {
            DXButton button = DXManager.InitObject<DXButton>();
            button.name = buttonName;
            button.Parent = this;
            button.Size = new Vector2Int(120, DefaultHeight);
            button.Location = location;
            button.Label.Text = text;
            return button;
        }

        /// <summary>
        /// Boxes are created hidden and parented to the scene.
        /// </summary>
        private T NewBox<T>() where T : DXWindow
        {
            T box = DXManager.InitObject<T>();
            box.Parent = this;
            box.Visible = false;
            return box;
        }

        // Connects to the login server, one attempt every 5 seconds until it answers.
        public override void Process()
        {
            base.Process();

            // No new attempt is made while a connection exists or after the version has been
            // flagged wrong.
            if (LOGEnvir.Connection != null || LOGEnvir.WrongVersion) return;

            // On success the callback wraps the client in a LOGConnection, which stops further
            // attempts through the check above, and moves the stage to Login.
            Connect(Config.IPAddress, Config.Port, client =>
            {
                LOGEnvir.Connection = new LOGConnection(client);
                CEnvir.Stage = GameStage.Login;
            });
        }

        public void ShowLogin()
        {
            // A channel build signs in through its SDK; the PC build through the login panel.
            SDKLogin.Visible = Config.PlatFormID != 0;
            // The channel build stops after showing the SDK button. The PC build resets the panel
            // and then shows only its Login part.
            if (SDKLogin.Visible) return;
            LoginView.gameObject.SetActive(true);
            LoginView.ResetPanel();
            LoginView.Login.gameObject.SetActive(true);
        }

        public void Disconnected()
        {
            // Every login control is hidden on disconnect, and ConnectionTime is set five seconds
            // ahead.
            LoginView.gameObject.SetActive(false);
            ChoiceServerBox.Visible = false;
            ChoiceServerbtn.Visible = false;
            StartButton.Visible = false;
            SDKLogin.Visible = false;
            ConnectionTime = CEnvir.Now.AddSeconds(5);
        }

        public void ShowActivationBox(DXWindow box)
        {
            DXMessageBox.Show("此账号尚未激活.", "帐号激活");
        }

        // After a successful login: the panels close and the chosen (or last) server is offered.
        public void getServer()
        {
            LoginView.gameObject.SetActive(false);
            ServerData server = ServerDataManager.instance.choiseServer;
            ChoiceServerbtn.Visible = true;
            StartButton.Visible = true;
            // The button shows the chosen server's state text, or a default prompt when no server
            // is chosen, in which case the server list also opens at once.
            ChoiceServerbtn.Label.Text = server != null ? server.getServerState : "选择服务器";
            if (server == null) ChoiceServerBox.Visible = true;
        }

        // Entering the chosen server: the select scene opens and the login server is asked for the game data (ServerConfiguration).
        public void EnterGame()
        {
            ServerData server = ServerDataManager.instance.choiseServer;
            // With no server chosen, the list opens and the scene stays.
            if (server == null)
            {
                ChoiceServerBox.Visible = true;
                return;
            }
            // The server's id, display id (cast to int) and name are copied to CEnvir before this
            // scene is disposed.
            CEnvir.ServerID = server.id;
            CEnvir.FakeServerID = (int)server.fakeid;
            CEnvir.ServerName = server.name;

            Dispose();
            ActiveScene = DXManager.InitObject<SelectScene>();
            // The configuration request is queued last, after the select scene has become the
            // active scene.
            LOGEnvir.Enqueue(new C.RequestServerConfiguration { ServerID = CEnvir.ServerID });
        }

        // The select server's zone reply: the character list opens in the select scene.
        public static void GetSelectionInterface(List<SelectInfo> characters, bool testServer, S.SelectZone p)
        {
            // An existing select scene is reused. Any other active scene is disposed and replaced
            // by a new select scene.
            SelectScene scene = ActiveScene as SelectScene;
            if (scene == null)
            {
                ActiveScene?.Dispose();
                ActiveScene = scene = DXManager.InitObject<SelectScene>();
            }
            // Clear then AddRange replaces the list, so an empty characters list shows an empty
            // selection.
            scene.SelectBox.CharacterList.Clear();
            scene.SelectBox.CharacterList.AddRange(characters);
            scene.SelectBox.UpdateCharacters();
            scene.SelectBox.Visible = true;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // The instantiated view is destroyed only on a real dispose, and the field is
                // nulled afterwards.
                if (LoginView != null) Destroy(LoginView.gameObject);
                LoginView = null;
            }
        }
    }
}
