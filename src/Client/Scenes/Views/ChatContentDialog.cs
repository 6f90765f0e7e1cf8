/*
 * Runs a chat side panel with three parts: a scrolling history filtered by channel buttons, an
 * input row with a channel picker and a send button, and a voice-room area loaded from a prefab.
 * Awake builds every child control and wires its click handler. The filter buttons write the
 * Config.PhoneShow* flags and call UpdateChatLables, which sets label visibility and then re-lays
 * out through UpdateItems and UpdateScrollBar. ReceiveChat turns incoming messages into DXLabels
 * and appends them to the parallel History and HistoryType lists, trimmed to 250. Choosing a send
 * channel sets Mode, and OpenChat then seeds the input with that channel's prefix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using DigitalRubyShared;
using Client.Controls;
using Client.UserModels;
using Client.Envir;
using UnityEngine.EventSystems;
using Library;
using Library.SystemModels;
using System.Text.RegularExpressions;
using Debug = Library.Debug;
using Font = Client.Controls.Font;
using Client.Scenes;
using Malee.List;
using Library.Network.ClientPackets;
using SingleInstance;
using UnityEngine.UI;

namespace Client.Scenes.Views
{
    //该面板是聊天最外层大的面板，ChatDialog是主面板
    public class ChatContentDialog : DXWindow
    {
        //****************  header ****************

        /// <summary>
        /// 私聊者名字（/私聊收件人名）
        /// </summary>
        public string LastPM;

        /// <summary>
        /// 横版聊天窗口
        /// </summary>
        public DXControl TextPanel;

        /// <summary>
        /// Value is the pixel offset into the history. MaxValue is the summed height of the labels
        /// that pass the current filter, as computed by UpdateScrollBar.
        /// </summary>
        public DXVScrollBar ScrollBar;

        /// <summary>
        ///聊天输入界面
        /// </summary>
        public DXTextBox TextBox;

        /// <summary>
        ///输入发送的消息方式按钮
        /// </summary>
        public DXButton ChatModeButton;

        /// <summary>
        /// 发送消息按钮
        /// </summary>
        public DXButton SendButton;


        //*********** Vioce UI *********

        /// <summary>
        /// 创建房间功能
        /// </summary>
        public DXButton CreateRoomButton;

        /// <summary>
        /// 加入房间功能
        /// </summary>
        public DXButton JoinRoomButton;

        /// <summary>
        /// 退出房间功能
        /// </summary>
        public DXButton ExitRoomButton;

        /// <summary>
        /// 输入发送的消息方式面板储存处
        /// </summary>
        private DXControl ChatModeControl;

        /// <summary>
        /// These six buttons sit inside the ChatModeControl popup. Each calls ChangeMode with one
        /// ChatMode. They choose the channel for outgoing text, not which lines are shown.
        /// </summary>
        private DXButton LocalChatMode, WhisperChatMode, GroupChatMode, GuildChatMode, ShoutChatMode, GlobalChatMode;

        /// <summary>
        /// 横版聊天类型选择菜单
        /// </summary>
        private DXControl OptionControl;

        /// <summary>
        /// These nine filter buttons live in OptionControl. Seven of them set which
        /// Config.PhoneShow* flags are on. RoomOption swaps the text area for the voice room.
        /// ChangeOptionBtn marks whichever was clicked last.
        /// </summary>
        private DXButton LocalOption, WhisperOption, GroupOption, GuildOption, ShoutOption, GlobalOption, SystemOption, AllOption, RoomOption;

        /// <summary>
        /// This is instantiated in Awake from Prefabs/VioceRoom and parented to this window. Its
        /// Content, Room and VoiceButton objects are switched on and off by the filter handlers and
        /// by OnModeChanged.
        /// </summary>
        public VioceRoom Room;

        
        public override WindowType Type
        {
           
            get { return WindowType.None; }
        }


        public override bool CustomSize
        {
            get { return false; }
        }

        public override bool AutomaticVisiblity
        {
            get
            {
                return true;
            }
        }


        private ChatMode _Mode;

        /// <summary>
        /// 聊天专用
        /// </summary>
        public ChatMode Mode
        {
            get { return _Mode; }
            set
            {
                // Assigning the current value returns here, so no event fires and nothing is
                // relabelled. OnVisibleChanged relies on this, which is why it sets the voice
                // button itself after assigning Local.
                if (_Mode == value) return;

                ChatMode oldValue = _Mode;
                _Mode = value;

                // The old value is stored before the field changes. OnModeChanged then works from
                // the Mode property, which already holds the new value.
                OnModeChanged(oldValue, value);
            }
        }

        /// <summary>
        /// Raised with EventArgs.Empty after each real change of Mode. Listeners read Mode to learn
        /// the new channel. Dispose drops every subscriber.
        /// </summary>
        public event EventHandler<EventArgs> ModeChanged;

        /// <summary>
        /// Notifies listeners, puts the mode's Description text on ChatModeButton, and shows or
        /// hides the voice button. The button is shown for Local, Group, Guild, Shout and Global
        /// and hidden for Whisper and Observer. Any other mode value leaves it as it was.
        /// </summary>
        public void OnModeChanged(ChatMode oValue, ChatMode nValue)
        {
            if (ModeChanged != null)
                ModeChanged.Invoke(this, EventArgs.Empty);

            // ChatModeButton only exists once Awake has run, so a mode change before that skips
            // the relabel.
            if (ChatModeButton != null)
                ChatModeButton.Label.Text = GetChatModeString(Mode);

            switch (Mode)
            {
                case ChatMode.Local:
                case ChatMode.Group:
                case ChatMode.Guild:
                case ChatMode.Shout:
                case ChatMode.Global:
                    Room.VoiceButton.gameObject.SetActive(true);
                    break;
                case ChatMode.Whisper:
                case ChatMode.Observer:
                    Room.VoiceButton.gameObject.SetActive(false);
                    break;
            }

        }
        /// <summary>
        /// Turns a ChatMode into the text shown on ChatModeButton.
        /// </summary>
        public string GetChatModeString(ChatMode chat)
        {
            string m_szText = chat.ToString();
            // Looks up the enum field whose name is chat.ToString() and returns the Description of
            // its first DescriptionAttribute. For example, ChatMode.Guild reads the Description on
            // the Guild field. A member with no DescriptionAttribute makes the [0] index throw
            // IndexOutOfRangeException. A value that is not a named member makes GetField return
            // null, so the call throws.
            return ((DescriptionAttribute[])chat.GetType().GetField(m_szText).GetCustomAttributes(typeof(DescriptionAttribute), false))[0].Description;
        }




        //横版左侧五类按钮切换
        public override void OnVisibleChanged(bool oValue, bool nValue)
        {
            // The base class handles the visibility change first; the lines below then reset this
            // panel's own state.
            base.OnVisibleChanged(oValue, nValue);

            // The channel popup is closed on every show or hide, so it never reappears open.
            if (ChatModeControl != null)
                ChatModeControl.Visible = false;

            // AllOption is null until Awake has built the filter column, and this block only runs
            // after that. It restores the default view: the All filter is marked, every channel is
            // visible, the text area is shown and the room is hidden.
            if (AllOption != null)
            {
                // The All button gets the marked look (Index 8124, opacity 0.4). Every other
                // filter button gets the normal look that ChangeOptionBtn also uses.
                AllOption.Index = 8124;
                AllOption.Opacity = 0.4f;
                LocalOption.Index = 8125;
                LocalOption.Opacity = 1f;
                WhisperOption.Index = 8125;
                WhisperOption.Opacity = 1f;
                GroupOption.Index = 8125;
                GroupOption.Opacity = 1f;
                GuildOption.Index = 8125;
                GuildOption.Opacity = 1f;
                ShoutOption.Index = 8125;
                ShoutOption.Opacity = 1f;
                GlobalOption.Index = 8125;
                GlobalOption.Opacity = 1f;
                SystemOption.Index = 8125;
                SystemOption.Opacity = 1f;
                RoomOption.Index = 8125;
                RoomOption.Opacity = 1f;

                // Both voice-room views are deactivated, so the panel always reopens on the text
                // history.
                Room.Content.gameObject.SetActive(false);
                Room.Room.gameObject.SetActive(false);

                // All seven flags are turned on to match the All filter marked above.
                // UpdateChatLables below reads these flags, so they must be set first.
                Config.PhoneShowLoaclChat = true;
                Config.PhoneShowWhisperChat = true;
                Config.PhoneShowGroupChat = true;
                Config.PhoneShowGuildChat = true;
                Config.PhoneShowGlobalChat = true;
                Config.PhoneShowShoutChat = true;
                Config.PhoneShowSystemChat = true;

                // Restores the input row and hides the room buttons, undoing what a RoomOption
                // click leaves behind.
                TextBox.Visible = true;
                ChatModeButton.Visible = true;
                SendButton.Visible = true;
                TextPanel.Visible = true;
                CreateRoomButton.Visible = false;
                JoinRoomButton.Visible = false;
                ExitRoomButton.Visible = false;

                // Re-applies visibility to every stored label under the new flags and scrolls to
                // the end.
                UpdateChatLables();
                // If Mode was already Local, the setter returns early and OnModeChanged does not
                // run. The next line therefore activates the voice button directly so it is shown
                // either way.
                Mode = ChatMode.Local;
                Room.VoiceButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Builds the whole control tree and attaches every handler. Sizes are derived from the
        /// window size set below, so changing that size moves the scroll bar, the text panel and
        /// the input row with it.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Sets the GameObject name in the Unity hierarchy.
            name = "ChatContentDialog";

            HasTitle = false;
            HasFooter = false;

            HasTopBorder = false;

            TitleLabel.Visible = false;
            CloseButton.Visible = false;

            Opacity = 0.7f;

            // The background and foreground share one dark colour, drawn at the 0.7 opacity set
            // above.
            BackColour = new Color32(16, 8, 8, 255);
            ForeColour = new Color32(16, 8, 8, 255);

            Movable = false;

            DrawTexture = true;

            // The width is fixed at 400 and the height follows Config.GameSize.y. Every later
            // offset is computed from Size.
            Size = new Vector2Int(400, Config.GameSize.y);
            IsControl = false;

            ScrollBar = DXManager.InitObject<DXVScrollBar>();
            ScrollBar.Parent = this;
            // The bar runs 70 px shorter than the window to leave room for the input row. For
            // example, a window 640 tall gives a bar 570 tall at x = 400 − 14 − 9 = 377.
            ScrollBar.Size = new Vector2Int(14, Size.y - 70);
            ScrollBar.VisibleSize = Size.y - 70;
            ScrollBar.Location = new Vector2Int(Size.x - ScrollBar.Size.x - 9, 9);

            // Any change of Value re-places the labels. This is how scrolling and the Value writes
            // in ReceiveChat and UpdateChatLables take visible effect.
            ScrollBar.ValueChanged += (o, e) => UpdateItems();

            TextPanel = DXManager.InitObject<DXControl>();
            TextPanel.Parent = this;
            TextPanel.PassThrough = true;
            // The width is 400 − 14 − 80 − 18 − 2 = 286, and the panel starts at x = 88 to clear
            // the 80-wide filter column at x = 3. Labels laid out at 280 wide fit inside it.
            TextPanel.Size = new Vector2Int(Size.x - ScrollBar.Size.x - 80 - 18 - 2, Size.y - 70);
            TextPanel.Location = new Vector2Int(88, 9);
            // RectMask2D clips any label scrolled above or below the panel.
            TextPanel.gameObject.AddComponent<RectMask2D>();

            ChatModeButton = DXManager.InitObject<DXButton>();
            ChatModeButton.Parent = this;
            ChatModeButton.LibraryFile = LibraryFile.CommonText;
            ChatModeButton.Index = 8125;
            ChatModeButton.Label.Text = GetChatModeString(Mode);
            ChatModeButton.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            ChatModeButton.Visible = true;

            // Clicking the mode button toggles the channel popup.
            ChatModeButton.MouseClick += (o, e) =>
            {
                ChatModeControl.Visible = !ChatModeControl.Visible;
            };

            SendButton = DXManager.InitObject<DXButton>();
            SendButton.Parent = this;
            SendButton.LibraryFile = LibraryFile.CommonText;
            SendButton.Index = 8125;
            SendButton.Label.Text = "发送";
            SendButton.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            SendButton.Visible = true;

            // Any mode prefix that OpenChat inserted is part of this text, because only the raw
            // input string is put in the Chat packet.
            SendButton.MouseClick += (o, e) =>
            {
                // Empty input is not sent. Every read of the text goes through the InputField
                // component on TextBox.TextBox.
                if (!string.IsNullOrEmpty(TextBox.TextBox.GetComponent<InputField>().text))
                {
                    CEnvir.Enqueue(new Chat { Text = TextBox.TextBox.GetComponent<InputField>().text });

                    // For text that starts with '/', the first space-separated token is kept with
                    // its slash in LastPM. For example, "/Name hello" stores "/Name". OpenChat
                    // fills this back in when Whisper mode is chosen.
                    if (TextBox.TextBox.GetComponent<InputField>().text[0] == '/')
                    {
                        string[] parameters = TextBox.TextBox.GetComponent<InputField>().text.Split(' ');

                        if (parameters.Length != 0)
                            LastPM = parameters[0];
                    }
                }

                // The input is cleared after every click, including clicks that sent nothing.
                TextBox.TextBox.GetComponent<InputField>().text = string.Empty;

            };

            // TextBox is created after the two buttons whose handlers use it. This works because
            // those lambdas read the TextBox field when clicked, not when attached.
            TextBox = DXManager.InitObject<DXTextBox>();
            TextBox.Parent = this;
            TextBox.Size = new Vector2Int(240, 20);
            // Input is capped at 120 characters.
            TextBox.MaxLength = 120;
            TextBox.Opacity = 0.35f;

            // The input row sits at the bottom. ChatModeButton is at x = 6, TextBox starts 5 px
            // after it, and SendButton starts at 256 plus the mode button width. That leaves a 5
            // px gap after the 240-wide TextBox.
            ChatModeButton.Location = new Vector2Int(6, Size.y - ChatModeButton.Size.y - 10);
            TextBox.Location = new Vector2Int(6 + ChatModeButton.Size.x + 5, Size.y - 20 - 10 - 8);
            SendButton.Location = new Vector2Int(6 + TextBox.Size.x + ChatModeButton.Size.x + 10, Size.y - SendButton.Size.y - 10);

            // The channel popup is 90 × 284. Its y is set so that its bottom edge meets the top of
            // ChatModeButton.
            ChatModeControl = DXManager.InitObject<DXControl>();
            ChatModeControl.Parent = this;
            ChatModeControl.Size = new Vector2Int(90, 284);
            ChatModeControl.Location = new Vector2Int(0, ChatModeButton.Location.y - 284);
            ChatModeControl.Visible = false;
            ChatModeControl.Border = true;
            ChatModeControl.BorderColour = new Color32(99, 83, 50, 255);
            ChatModeControl.IsControl = false;
            ChatModeControl.enabled = false;

            // The six mode buttons are stacked down the popup from y = 10 in steps of about 46 px.
            // Each one only calls ChangeMode.
            LocalChatMode = DXManager.InitObject<DXButton>();
            LocalChatMode.Parent = ChatModeControl;
            LocalChatMode.LibraryFile = LibraryFile.CommonText;
            LocalChatMode.Index = 8125;
            LocalChatMode.Label.Text = "本地";
            LocalChatMode.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            LocalChatMode.Visible = true;
            LocalChatMode.Location = new Vector2Int(10, 10);

            LocalChatMode.MouseClick += (o, e) =>
            {
                ChangeMode(ChatMode.Local);
            };

            WhisperChatMode = DXManager.InitObject<DXButton>();
            WhisperChatMode.Parent = ChatModeControl;
            WhisperChatMode.LibraryFile = LibraryFile.CommonText;
            WhisperChatMode.Index = 8125;
            WhisperChatMode.Label.Text = "私聊";
            WhisperChatMode.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            WhisperChatMode.Visible = true;
            WhisperChatMode.Location = new Vector2Int(10, 56);

            WhisperChatMode.MouseClick += (o, e) =>
            {
                ChangeMode(ChatMode.Whisper);
            };

            GroupChatMode = DXManager.InitObject<DXButton>();
            GroupChatMode.Parent = ChatModeControl;
            GroupChatMode.LibraryFile = LibraryFile.CommonText;
            GroupChatMode.Index = 8125;
            GroupChatMode.Label.Text = "队伍";
            GroupChatMode.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            GroupChatMode.Visible = true;
            GroupChatMode.Location = new Vector2Int(10, 102);

            GroupChatMode.MouseClick += (o, e) =>
            {
                ChangeMode(ChatMode.Group);
            };

            GuildChatMode = DXManager.InitObject<DXButton>();
            GuildChatMode.Parent = ChatModeControl;
            GuildChatMode.LibraryFile = LibraryFile.CommonText;
            GuildChatMode.Index = 8125;
            GuildChatMode.Label.Text = "行会";
            GuildChatMode.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            GuildChatMode.Visible = true;
            GuildChatMode.Location = new Vector2Int(10, 148);

            GuildChatMode.MouseClick += (o, e) =>
            {
                ChangeMode(ChatMode.Guild);
            };

            ShoutChatMode = DXManager.InitObject<DXButton>();
            ShoutChatMode.Parent = ChatModeControl;
            ShoutChatMode.LibraryFile = LibraryFile.CommonText;
            ShoutChatMode.Index = 8125;
            ShoutChatMode.Label.Text = "喊话";
            ShoutChatMode.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            ShoutChatMode.Visible = true;
            ShoutChatMode.Location = new Vector2Int(10, 194);

            ShoutChatMode.MouseClick += (o, e) =>
            {
                ChangeMode(ChatMode.Shout);
            };

            GlobalChatMode = DXManager.InitObject<DXButton>();
            GlobalChatMode.Parent = ChatModeControl;
            GlobalChatMode.LibraryFile = LibraryFile.CommonText;
            GlobalChatMode.Index = 8125;
            GlobalChatMode.Label.Text = "世界";
            GlobalChatMode.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            GlobalChatMode.Visible = true;
            GlobalChatMode.Location = new Vector2Int(10, 238);

            GlobalChatMode.MouseClick += (o, e) =>
            {
                ChangeMode(ChatMode.Global);
            };

            // The left column is 80 × 480 at (3, 3) and holds the nine filter buttons, stacked
            // from y = 10 to y = 378.
            OptionControl = DXManager.InitObject<DXControl>();
            OptionControl.Parent = this;
            OptionControl.Size = new Vector2Int(80, 480);
            OptionControl.Location = new Vector2Int(3, 3);
            OptionControl.Visible = true;
            OptionControl.Border = true;
            OptionControl.BorderColour = new Color32(99, 83, 50, 255);
            OptionControl.Opacity = 0.6f;
            OptionControl.IsControl = false;
            OptionControl.enabled = false;

            LocalOption = DXManager.InitObject<DXButton>();
            LocalOption.Parent = OptionControl;
            LocalOption.LibraryFile = LibraryFile.CommonText;
            LocalOption.Index = 8125;
            LocalOption.Label.Text = "本地";
            LocalOption.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            LocalOption.Visible = true;
            LocalOption.Location = new Vector2Int(5, 10);

            // The Local filter turns on only the Local flag and then refreshes the history. It
            // also restores the input row and hides the room. The next six filter handlers repeat
            // this pattern with a different single flag.
            LocalOption.MouseClick += (o, e) =>
            {
                // This runs first so the clicked button is marked before anything else changes.
                ChangeOptionBtn(LocalOption);

                Config.PhoneShowLoaclChat = true;
                Config.PhoneShowWhisperChat = false;
                Config.PhoneShowGuildChat = false;
                Config.PhoneShowGroupChat = false;
                Config.PhoneShowGlobalChat = false;
                Config.PhoneShowShoutChat = false;
                Config.PhoneShowSystemChat = false;

                TextPanel.Visible = true;

                // This must come after the flag writes, because UpdateChatLables reads them to
                // decide each label's visibility.
                UpdateChatLables();

                TextBox.Visible = true;
                ChatModeButton.Visible = true;
                SendButton.Visible = true;
                // Room controls hidden here may have been shown by a RoomOption click.
                CreateRoomButton.Visible = false;
                JoinRoomButton.Visible = false;
                Room.Content.gameObject.SetActive(false);
                Room.Room.gameObject.SetActive(false);
                ExitRoomButton.Visible = false;
            };

            WhisperOption = DXManager.InitObject<DXButton>();
            WhisperOption.Parent = OptionControl;
            WhisperOption.LibraryFile = LibraryFile.CommonText;
            WhisperOption.Index = 8125;
            WhisperOption.Label.Text = "私聊";
            WhisperOption.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            WhisperOption.Visible = true;
            WhisperOption.Location = new Vector2Int(5, 56);

            // Shows only WhisperIn and WhisperOut lines, which UpdateChatLables groups under the
            // Whisper flag.
            WhisperOption.MouseClick += (o, e) =>
            {
                ChangeOptionBtn(WhisperOption);

                Config.PhoneShowLoaclChat = false;
                Config.PhoneShowWhisperChat = true;
                Config.PhoneShowGuildChat = false;
                Config.PhoneShowGroupChat = false;
                Config.PhoneShowGlobalChat = false;
                Config.PhoneShowShoutChat = false;
                Config.PhoneShowSystemChat = false;

                TextPanel.Visible = true;

                UpdateChatLables();

                TextBox.Visible = true;
                ChatModeButton.Visible = true;
                SendButton.Visible = true;
                CreateRoomButton.Visible = false;
                JoinRoomButton.Visible = false;
                Room.Content.gameObject.SetActive(false);
                Room.Room.gameObject.SetActive(false);
                ExitRoomButton.Visible = false;
            };

            GroupOption = DXManager.InitObject<DXButton>();
            GroupOption.Parent = OptionControl;
            GroupOption.LibraryFile = LibraryFile.CommonText;
            GroupOption.Index = 8125;
            GroupOption.Label.Text = "队伍";
            GroupOption.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            GroupOption.Visible = true;
            GroupOption.Location = new Vector2Int(5, 102);

            // Shows only Group lines.
            GroupOption.MouseClick += (o, e) =>
            {
                ChangeOptionBtn(GroupOption);

                Config.PhoneShowLoaclChat = false;
                Config.PhoneShowWhisperChat = false;
                Config.PhoneShowGroupChat = true;
                Config.PhoneShowGuildChat = false;
                Config.PhoneShowGlobalChat = false;
                Config.PhoneShowShoutChat = false;
                Config.PhoneShowSystemChat = false;

                TextPanel.Visible = true;

                UpdateChatLables();

                TextBox.Visible = true;
                ChatModeButton.Visible = true;
                SendButton.Visible = true;
                CreateRoomButton.Visible = false;
                JoinRoomButton.Visible = false;
                Room.Content.gameObject.SetActive(false);
                Room.Room.gameObject.SetActive(false);
                ExitRoomButton.Visible = false;
            };

            GuildOption = DXManager.InitObject<DXButton>();
            GuildOption.Parent = OptionControl;
            GuildOption.LibraryFile = LibraryFile.CommonText;
            GuildOption.Index = 8125;
            GuildOption.Label.Text = "行会";
            GuildOption.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            GuildOption.Visible = true;
            GuildOption.Location = new Vector2Int(5, 148);

            // Shows only Guild lines.
            GuildOption.MouseClick += (o, e) =>
            {
                ChangeOptionBtn(GuildOption);

                Config.PhoneShowLoaclChat = false;
                Config.PhoneShowWhisperChat = false;
                Config.PhoneShowGroupChat = false;
                Config.PhoneShowGuildChat = true;
                Config.PhoneShowGlobalChat = false;
                Config.PhoneShowShoutChat = false;
                Config.PhoneShowSystemChat = false;

                TextPanel.Visible = true;

                UpdateChatLables();

                TextBox.Visible = true;
                ChatModeButton.Visible = true;
                SendButton.Visible = true;
                CreateRoomButton.Visible = false;
                JoinRoomButton.Visible = false;
                Room.Content.gameObject.SetActive(false);
                Room.Room.gameObject.SetActive(false);
                ExitRoomButton.Visible = false;
            };

            ShoutOption = DXManager.InitObject<DXButton>();
            ShoutOption.Parent = OptionControl;
            ShoutOption.LibraryFile = LibraryFile.CommonText;
            ShoutOption.Index = 8125;
            ShoutOption.Label.Text = "喊话";
            ShoutOption.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            ShoutOption.Visible = true;
            ShoutOption.Location = new Vector2Int(5, 194);

            // Shows only Shout lines.
            ShoutOption.MouseClick += (o, e) =>
            {
                ChangeOptionBtn(ShoutOption);

                Config.PhoneShowLoaclChat = false;
                Config.PhoneShowWhisperChat = false;
                Config.PhoneShowGroupChat = false;
                Config.PhoneShowGuildChat = false;
                Config.PhoneShowGlobalChat = false;
                Config.PhoneShowShoutChat = true;
                Config.PhoneShowSystemChat = false;

                TextPanel.Visible = true;

                UpdateChatLables();

                TextBox.Visible = true;
                ChatModeButton.Visible = true;
                SendButton.Visible = true;
                CreateRoomButton.Visible = false;
                JoinRoomButton.Visible = false;
                Room.Content.gameObject.SetActive(false);
                Room.Room.gameObject.SetActive(false);
                ExitRoomButton.Visible = false;
            };

            GlobalOption = DXManager.InitObject<DXButton>();
            GlobalOption.Parent = OptionControl;
            GlobalOption.LibraryFile = LibraryFile.CommonText;
            GlobalOption.Index = 8125;
            GlobalOption.Label.Text = "世界";
            GlobalOption.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            GlobalOption.Visible = true;
            GlobalOption.Location = new Vector2Int(5, 240);

            // The Global flag is what gates Announcement-type messages in the filter methods, so
            // this button shows those lines.
            GlobalOption.MouseClick += (o, e) =>
            {
                ChangeOptionBtn(GlobalOption);

                Config.PhoneShowLoaclChat = false;
                Config.PhoneShowWhisperChat = false;
                Config.PhoneShowGroupChat = false;
                Config.PhoneShowGuildChat = false;
                Config.PhoneShowGlobalChat = true;
                Config.PhoneShowShoutChat = false;
                Config.PhoneShowSystemChat = false;

                TextPanel.Visible = true;

                UpdateChatLables();

                TextBox.Visible = true;
                ChatModeButton.Visible = true;
                SendButton.Visible = true;
                CreateRoomButton.Visible = false;
                JoinRoomButton.Visible = false;
                Room.Content.gameObject.SetActive(false);
                Room.Room.gameObject.SetActive(false);
                ExitRoomButton.Visible = false;
            };

            SystemOption = DXManager.InitObject<DXButton>();
            SystemOption.Parent = OptionControl;
            SystemOption.LibraryFile = LibraryFile.CommonText;
            SystemOption.Index = 8125;
            SystemOption.Label.Text = "系统";
            SystemOption.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            SystemOption.Visible = true;
            SystemOption.Location = new Vector2Int(5, 286);

            // Shows only System lines. System lines also get the translucent white background from
            // UpdateColours.
            SystemOption.MouseClick += (o, e) =>
            {
                ChangeOptionBtn(SystemOption);

                Config.PhoneShowLoaclChat = false;
                Config.PhoneShowWhisperChat = false;
                Config.PhoneShowGroupChat = false;
                Config.PhoneShowGuildChat = false;
                Config.PhoneShowGlobalChat = false;
                Config.PhoneShowShoutChat = false;
                Config.PhoneShowSystemChat = true;

                TextPanel.Visible = true;

                UpdateChatLables();

                TextBox.Visible = true;
                ChatModeButton.Visible = true;
                SendButton.Visible = true;
                CreateRoomButton.Visible = false;
                JoinRoomButton.Visible = false;
                Room.Content.gameObject.SetActive(false);
                Room.Room.gameObject.SetActive(false);
                ExitRoomButton.Visible = false;
            };

            AllOption = DXManager.InitObject<DXButton>();
            AllOption.Parent = OptionControl;
            AllOption.LibraryFile = LibraryFile.CommonText;
            AllOption.Index = 8125;
            AllOption.Label.Text = "全部";
            AllOption.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            AllOption.Visible = true;
            AllOption.Location = new Vector2Int(5, 332);

            // Turns every flag back on, giving the same channel state that OnVisibleChanged
            // restores.
            AllOption.MouseClick += (o, e) =>
            {
                ChangeOptionBtn(AllOption);

                Config.PhoneShowLoaclChat = true;
                Config.PhoneShowWhisperChat = true;
                Config.PhoneShowGroupChat = true;
                Config.PhoneShowGuildChat = true;
                Config.PhoneShowGlobalChat = true;
                Config.PhoneShowShoutChat = true;
                Config.PhoneShowSystemChat = true;

                TextPanel.Visible = true;

                UpdateChatLables();

                TextBox.Visible = true;
                ChatModeButton.Visible = true;
                SendButton.Visible = true;
                CreateRoomButton.Visible = false;
                JoinRoomButton.Visible = false;
                Room.Content.gameObject.SetActive(false);
                Room.Room.gameObject.SetActive(false);
                ExitRoomButton.Visible = false;
            };


            //*********** Vioce Room UI *********

            RoomOption = DXManager.InitObject<DXButton>();
            RoomOption.Parent = OptionControl;
            RoomOption.LibraryFile = LibraryFile.CommonText;
            RoomOption.Index = 8125;
            RoomOption.Label.Text = "房间";
            RoomOption.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            RoomOption.Visible = true;
            RoomOption.Location = new Vector2Int(5, 378);

            // The Room filter hides the text history and the input row and shows the create and
            // join buttons along with the room list content. It then asks
            // ChannelRoomListDataManager to open the room list. It leaves the Config flags and
            // ExitRoomButton untouched.
            RoomOption.MouseClick += (o, e) =>
            {
                TextPanel.Visible = false;
                ChangeOptionBtn(RoomOption);

                TextBox.Visible = false;
                ChatModeButton.Visible = false;
                SendButton.Visible = false;
                CreateRoomButton.Visible = true;
                JoinRoomButton.Visible = true;
                Room.Content.gameObject.SetActive(true);
                Room.Room.gameObject.SetActive(false);
                ChannelRoomListDataManager.instance.OpenChannelRoom();
            };

            // The voice-room prefab is loaded from Resources and instantiated here. The filter
            // handlers above only touch Room when clicked, which is after this assignment.
            GameObject tmp = Resources.Load("Prefabs/VioceRoom") as GameObject;
            Room = UnityEngine.Object.Instantiate(tmp).GetComponent<VioceRoom>();
            Room.transform.SetParent(this.transform);
            // The offset places the room view to the right of the filter column.
            Room.transform.localPosition = new Vector3(90, -10, 0);
            // The countdown image starts hidden.
            Room.DownCountImage.gameObject.SetActive(false);

            CreateRoomButton = DXManager.InitObject<DXButton>();
            CreateRoomButton.Parent = this;
            CreateRoomButton.LibraryFile = LibraryFile.CommonText;
            CreateRoomButton.Index = 8125;
            CreateRoomButton.Label.Text = "创建房间";
            CreateRoomButton.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            CreateRoomButton.Visible = false;
            // Create sits at x 111–201 and Join at x 261–351 on the same row. Exit is placed at x
            // 171, between them.
            CreateRoomButton.Location = new Vector2Int(111, 525);
            CreateRoomButton.FixedSize = true;
            CreateRoomButton.Size = new Vector2Int(90, 36);

            // Opens the shared CreateOrJoinRoomBox with roomState 1, the label "房间名：", a cleared
            // field and standard text entry.
            CreateRoomButton.MouseClick += (o, e) =>
            {
                GameScene.Game.CreateOrJoinRoomBox.Visible = true;
                GameScene.Game.CreateOrJoinRoomBox.RoomNameLable.Text = "房间名：";
                GameScene.Game.CreateOrJoinRoomBox.roomState = 1;
                GameScene.Game.CreateOrJoinRoomBox.RoomNameText.TextBox.GetComponent<InputField>().text = "";
                GameScene.Game.CreateOrJoinRoomBox.RoomNameText.TextBox.GetComponent<InputField>().contentType = InputField.ContentType.Standard;
            };

            JoinRoomButton = DXManager.InitObject<DXButton>();
            JoinRoomButton.Parent = this;
            JoinRoomButton.LibraryFile = LibraryFile.CommonText;
            JoinRoomButton.Index = 8125;
            JoinRoomButton.Label.Text = "加入房间";
            JoinRoomButton.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            JoinRoomButton.Visible = false;
            JoinRoomButton.Location = new Vector2Int(CreateRoomButton.Location.x+150, CreateRoomButton.Location.y);
            JoinRoomButton.FixedSize = true;
            JoinRoomButton.Size = new Vector2Int(90, 36);

            // Same box, but with roomState 2 and the label "房间号：". The field accepts only whole
            // numbers so a room number can be typed.
            JoinRoomButton.MouseClick += (o, e) =>
            {
                GameScene.Game.CreateOrJoinRoomBox.Visible = true;
                GameScene.Game.CreateOrJoinRoomBox.RoomNameLable.Text = "房间号：";
                GameScene.Game.CreateOrJoinRoomBox.roomState = 2;
                GameScene.Game.CreateOrJoinRoomBox.RoomNameText.TextBox.GetComponent<InputField>().text = "";
                GameScene.Game.CreateOrJoinRoomBox.RoomNameText.TextBox.GetComponent<InputField>().contentType = InputField.ContentType.IntegerNumber;
            };

            ExitRoomButton = DXManager.InitObject<DXButton>();
            ExitRoomButton.Parent = this;
            ExitRoomButton.LibraryFile = LibraryFile.CommonText;
            ExitRoomButton.Index = 8125;
            ExitRoomButton.Label.Text = "退出房间";
            ExitRoomButton.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12F));
            ExitRoomButton.Visible = false;
            ExitRoomButton.Location = new Vector2Int(171, 525);
            ExitRoomButton.FixedSize = true;
            ExitRoomButton.Size = new Vector2Int(90, 36);

            ExitRoomButton.MouseClick += (o, e) =>
            {
                // Takes the first run of digits in the room id text; for example, "Room 1024"
                // gives 1024. With no digits, Match yields an empty string and int.Parse throws
                // FormatException. A run too long for int throws OverflowException.
                int roomIndex = int.Parse(new Regex("\\d+").Match(Room.Room.RoomID.text).ToString());
                // The ExitRoom request only carries the parsed index. Hiding the room views is not
                // done in this handler.
                CEnvir.Enqueue(new ExitRoom { RoomIndex = roomIndex });
            };

        }

        /// <summary>
        /// Gives all nine filter buttons the normal look (Index 8125, opacity 1). It then gives the
        /// passed button the marked look (Index 8124, opacity 0.4), so exactly one button is marked
        /// afterwards.
        /// </summary>
        private void ChangeOptionBtn(DXButton button)
        {
            LocalOption.Index = 8125;
            LocalOption.Opacity = 1f;
            WhisperOption.Index = 8125;
            WhisperOption.Opacity = 1f;
            GroupOption.Index = 8125;
            GroupOption.Opacity = 1f;
            GuildOption.Index = 8125;
            GuildOption.Opacity = 1f;
            ShoutOption.Index = 8125;
            ShoutOption.Opacity = 1f;
            GlobalOption.Index = 8125;
            GlobalOption.Opacity = 1f;
            SystemOption.Index = 8125;
            SystemOption.Opacity = 1f;
            AllOption.Index = 8125;
            AllOption.Opacity = 1f;
            RoomOption.Index = 8125;
            RoomOption.Opacity = 1f;

            button.Index = 8124;
            button.Opacity = 0.4f;
        }
        /// <summary>
        /// Moves this window to the last sibling on each press, which puts it last in its parent's
        /// draw order and so above its siblings.
        /// </summary>
        public override void OnMouseDown(PointerEventData e)
        {
            base.OnMouseDown(e);

            this.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Labels in arrival order, oldest first. Entry i here and entry i in HistoryType describe
        /// the same message. Every add or remove touches both lists at the same index, because the
        /// loops index HistoryType by History's count.
        /// </summary>
        public List<DXLabel> History = new List<DXLabel>();
        /// <summary>
        /// The message type of each label, used by the filter and layout switches in place of
        /// label.Tag.
        /// </summary>
        public List<MessageType> HistoryType = new List<MessageType>();


        /// <summary>
        /// Sets each label's Visible from its type's flag. Types with no case, such as
        /// Announcement2, Hint and Combat, keep whatever visibility they had. It then re-lays out,
        /// recomputes the scroll range, and moves Value to MaxValue to jump to the newest lines.
        /// </summary>
        public void UpdateChatLables()
        {
            for (int i = 0; i < History.Count; i++)
            {
                switch (HistoryType[i])
                {
                    case MessageType.Normal:
                        {
                            if (!Config.PhoneShowLoaclChat)
                            {
                                History[i].Visible = false;
                            }
                            else
                            {
                                History[i].Visible = true;
                            }
                            break;
                        }
                    case MessageType.Shout:
                        {
                            if (!Config.PhoneShowShoutChat)
                            {
                                History[i].Visible = false;
                            }
                            else
                            {
                                History[i].Visible = true;
                            }
                            break;
                        }
                    case MessageType.WhisperIn:
                    case MessageType.WhisperOut:
                        {
                            if (!Config.PhoneShowWhisperChat)
                            {
                                History[i].Visible = false;
                            }
                            else
                            {
                                History[i].Visible = true;
                            }
                            break;
                        }
                    case MessageType.Group:
                        {
                            if (!Config.PhoneShowGroupChat)
                            {
                                History[i].Visible = false;
                            }
                            else
                            {
                                History[i].Visible = true;
                            }
                            break;
                        }
                    case MessageType.Announcement:
                        {
                            if (!Config.PhoneShowGlobalChat)
                            {
                                History[i].Visible = false;
                            }
                            else
                            {
                                History[i].Visible = true;
                            }
                            break;
                        }
                    case MessageType.System:
                        {
                            if (!Config.PhoneShowSystemChat)
                            {
                                History[i].Visible = false;
                            }
                            else
                            {
                                History[i].Visible = true;
                            }
                            break;
                        }
                    case MessageType.Guild:
                        {
                            if (!Config.PhoneShowGuildChat)
                            {
                                History[i].Visible = false;
                            }
                            else
                            {
                                History[i].Visible = true;
                            }
                            break;
                        }
                }
            }

            UpdateItems();
            UpdateScrollBar();

            // This write goes through the bar's ValueChanged event, which Awake wired to
            // UpdateItems.
            ScrollBar.Value = ScrollBar.MaxValue;
        }


        /// <summary>
        /// Stacks the labels that pass the filter, top to bottom, starting at −Value, each one
        /// below the last by its own height. For example, Value 30 with heights 20 and 40 places
        /// them at −30 and −10, and the mask clips what lies above 0. Filtered-out labels are not
        /// moved.
        /// </summary>
        public void UpdateItems()
        {
            int y = -ScrollBar.Value;

            for (int i = 0; i < History.Count; i++)
            {

                switch (HistoryType[i])
                {
                    //群聊
                    case MessageType.Normal:
                        {
                            if (!Config.PhoneShowLoaclChat)
                            {
                                // Inside a switch, continue skips to the next loop pass. The label
                                // is neither placed nor counted, while break goes on to place it.
                                continue;
                            }
                            break;
                        }
                    //Shout
                    case MessageType.Shout:
                        {
                            if (!Config.PhoneShowShoutChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //私聊
                    case MessageType.WhisperIn:
                    case MessageType.WhisperOut:
                        {
                            if (!Config.PhoneShowWhisperChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //队伍聊天
                    case MessageType.Group:
                        {
                            if (!Config.PhoneShowGroupChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //全局聊天
                    case MessageType.Announcement:
                        {
                            if (!Config.PhoneShowGlobalChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //系统
                    case MessageType.System:
                        {
                            if (!Config.PhoneShowSystemChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //行会
                    case MessageType.Guild:
                        {
                            if (!Config.PhoneShowGuildChat)
                            {
                                continue;
                            }
                            break;
                        }
                }

                // Types with no case here (for example Announcement2 or Hint) reach this line and
                // are always placed.
                History[i].Location = new Vector2Int(0, y);
                y += History[i].Size.y;
            }

        }

        /// <summary>
        /// Sets VisibleSize to the panel height and MaxValue to the summed height of labels that
        /// pass the filter. For example, shown labels 20, 20 and 40 tall give 80. Its switch must
        /// stay the same as the one in UpdateItems or the range and the layout will disagree.
        /// </summary>
        public void UpdateScrollBar()
        {

            ScrollBar.VisibleSize = TextPanel.Size.y;

            int y = 0;

            for (int i = 0; i < History.Count; i++)
            {
                switch (HistoryType[i])
                {
                    //群聊
                    case MessageType.Normal:
                        {
                            if (!Config.PhoneShowLoaclChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //Shout
                    case MessageType.Shout:
                        {
                            if (!Config.PhoneShowShoutChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //私聊
                    case MessageType.WhisperIn:
                    case MessageType.WhisperOut:
                        {
                            if (!Config.PhoneShowWhisperChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //队伍聊天
                    case MessageType.Group:
                        {
                            if (!Config.PhoneShowGroupChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //全局聊天
                    case MessageType.Announcement:
                        {
                            if (!Config.PhoneShowGlobalChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //系统
                    case MessageType.System:
                        {
                            if (!Config.PhoneShowSystemChat)
                            {
                                continue;
                            }
                            break;
                        }
                    //行会
                    case MessageType.Guild:
                        {
                            if (!Config.PhoneShowGuildChat)
                            {
                                continue;
                            }
                            break;
                        }
                }

                y += History[i].Size.y;
            }
            ScrollBar.MaxValue = y;
        }

        /// <summary>
        /// Handles one text or voice message. Observer messages are dropped. Any other type becomes
        /// a label that is added to History, trimmed to 250 entries, and scrolled into view if the
        /// view was already at the bottom. The second argument is treated as a voice flag when it
        /// equals 1. The last argument is passed to the voice bubble with its UUID.
        /// </summary>
        public void ReceiveChat(string message, MessageType type, int voice,int second)
        {

            string voiceUUID = "";

            switch (type)
            {
                case MessageType.Observer:
                    return;
                default:
                    // Every plain space becomes U+00A0, the non-breaking space. The name lookup in
                    // the MouseUp handlers below splits on ':' and ' ', so after this it
                    // effectively splits only on ':'.
                    message = message.Replace(" ", "\u00A0");

                    // Voice payloads arrive as "text,uuid". For example, "Name: hi,abc" gives
                    // message "Name: hi" and UUID "abc". Anything after a second comma is dropped.
                    // With no comma, the message stays whole and the UUID stays empty.
                    if (voice == 1)
                    {
                        string[] voiceText = message.Split(',');
                        if (voiceText.Length > 1)
                        {
                            message = voiceText[0];
                            voiceUUID = voiceText[1];
                        }
                    }
                    DXLabel label = DXManager.InitObject<DXLabel>();
                    label.Parent = TextPanel;
                    label.Text = message;
                    label.AutoSize = false;
                    label.AutoSizeHeight = true;
                    label.Outline = false;
                    // Wheel and drag events on a label are forwarded to the scroll bar, so
                    // scrolling works while the pointer is over text.
                    label.MouseWheel += ScrollBar.DoMouseWheel;
                    label.MouseDrag += ScrollBar.DoMouseDrag;
                    // Tag holds the MessageType that UpdateColours casts back.
                    label.Tag = type;
                    label.Font = new Font(CEnvir.font, CEnvir.FontSize(14F));


                    if (voice == 1)
                    {
                        GameObject tmp = Resources.Load("Prefabs/VoiceMessage") as GameObject;
                        // Within this block, the local name Room hides the window's Room field. It
                        // refers to the new voice bubble, which is parented to the label.
                        VoiceMessage Room = UnityEngine.Object.Instantiate(tmp).GetComponent<VoiceMessage>();
                        Room.SetData(voiceUUID,second);

                        Room.transform.SetParent(label.transform);
                        // The bubble is placed just after the message text, at its measured width
                        // in the label font. Its y is half the difference between 21 and the label
                        // height at 280 px wrapping.
                        Room.transform.localPosition = new Vector3(DXLabel.GetSize(message, label.Font).x, (21 - DXLabel.GetHeight(label, 280).y) / 2f);
                    }

                    // Sets the initial visibility from the current flags, using the same
                    // type-to-flag mapping as UpdateChatLables. Every channel case except System
                    // also gets a MouseUp handler that starts a private message. Other types are
                    // neither hidden nor clickable.
                    switch (type)
                    {
                        case MessageType.Normal:
                            {
                                if (!Config.PhoneShowLoaclChat)
                                {
                                    label.Visible = false;
                                }
                                label.MouseUp += (o, e) =>
                                {
                                    // Takes the label text before the first ':' (spaces have
                                    // become U+00A0 by now). The Regex then removes every
                                    // character outside A–Z, a–z, 0–9 and the CJK range
                                    // U+4E00–U+9FA5. For example, "Name: hi" gives "Name".
                                    string[] name = label.Text.Split(new char[] { ':', ' ' });
                                    if (name.Length == 0) return;

                                    StartPM(Regex.Replace(name[0], "[^A-Za-z0-9\u4e00-\u9fa5]", ""));
                                };
                                break;
                            }
                        case MessageType.Shout:
                            {
                                if (!Config.PhoneShowShoutChat)
                                {
                                    label.Visible = false;
                                }

                                label.MouseUp += (o, e) =>
                                {
                                    string[] name = label.Text.Split(new char[] { ':', ' ' });
                                    if (name.Length == 0) return;

                                    StartPM(Regex.Replace(name[0], "[^A-Za-z0-9\u4e00-\u9fa5]", ""));
                                };
                                break;
                            }
                        case MessageType.Announcement:
                            {
                                if (!Config.PhoneShowGlobalChat)
                                {
                                    label.Visible = false;
                                }
                                label.MouseUp += (o, e) =>
                                {
                                    string[] name = label.Text.Split(new char[] { ':', ' ' });
                                    if (name.Length == 0) return;

                                    StartPM(Regex.Replace(name[0], "[^A-Za-z0-9\u4e00-\u9fa5]", ""));
                                };
                                break;
                            }
                        case MessageType.WhisperIn:
                        case MessageType.WhisperOut:
                            {
                                if (!Config.PhoneShowWhisperChat)
                                {
                                    label.Visible = false;
                                }
                                label.MouseUp += (o, e) =>
                                {
                                    string[] name = label.Text.Split(new char[] { ':', ' ' });
                                    if (name.Length == 0) return;

                                    StartPM(Regex.Replace(name[0], "[^A-Za-z0-9\u4e00-\u9fa5]", ""));
                                };
                                break;
                            }
                        case MessageType.Group:
                            {
                                if (!Config.PhoneShowGroupChat)
                                {
                                    label.Visible = false;
                                }
                                label.MouseUp += (o, e) =>
                                {
                                    string[] name = label.Text.Split(new char[] { ':', ' ' });
                                    if (name.Length == 0) return;

                                    StartPM(Regex.Replace(name[0], "[^A-Za-z0-9\u4e00-\u9fa5]", ""));
                                };
                                break;
                            }
                        case MessageType.Guild:
                            {
                                if (!Config.PhoneShowGuildChat)
                                {
                                    label.Visible = false;
                                }
                                label.MouseUp += (o, e) =>
                                {
                                    string[] name = label.Text.Split(new char[] { ':', ' ' });
                                    if (name.Length == 0) return;

                                    StartPM(Regex.Replace(name[0], "[^A-Za-z0-9\u4e00-\u9fa5]", ""));
                                };
                                break;
                            }
                        case MessageType.System:
                            {
                                if (!Config.PhoneShowSystemChat)
                                {
                                    label.Visible = false;
                                }
                                break;
                            }
                    }


                    // Runs after Tag has been set, because UpdateColours switches on it.
                    UpdateColours(label);

                    // Width is fixed at 280 and the height is measured by wrapping the text to 280
                    // px.
                    label.Size = new Vector2Int(280, DXLabel.GetHeight(label, 280).y);
                    History.Add(label);
                    HistoryType.Add(type);

                    // Keeps at most 250 messages by removing the oldest from both lists at index 0
                    // and then disposing it. Since each call adds one label, this normally runs at
                    // most once.
                    while (History.Count > 250)
                    {
                        DXLabel temp = History[0];
                        History.Remove(temp);
                        HistoryType.RemoveAt(0);
                        temp.Dispose();
                    }

                    // Checked before UpdateScrollBar grows MaxValue. For example, MaxValue 1000
                    // with VisibleSize 570 counts as at the bottom for any Value of 430 or more.
                    bool atBottom = ScrollBar.Value >= ScrollBar.MaxValue - ScrollBar.VisibleSize;

                    UpdateScrollBar();

                    if (atBottom)
                    {
                        // With the example above and a new label 20 tall, MaxValue becomes 1020
                        // and Value is set to 1000. The layout then follows through ValueChanged.
                        ScrollBar.Value = ScrollBar.MaxValue - label.Size.y;
                    }
                    else
                    {
                        // Value did not change in this branch, so the layout is refreshed directly
                        // to fit the new label.
                        UpdateItems();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only MessageAction.Death is handled; every other action returns without a change. Death
        /// adds a clickable line that sends a TownRevive request and then disposes itself.
        /// </summary>
        public void ReceiveChat(MessageAction action, params object[] args)
        {
            switch (action)
            {
                case MessageAction.Death:
                    {
                        DXLabel label = DXManager.InitObject<DXLabel>();
                        label.Parent = TextPanel;
                        label.AutoSize = false;
                        label.Text = "你已经死了，点击这里在镇上复活.";
                        label.Outline = false;


                        label.MouseClick += (o, e) =>
                        {
                            // Disposing the label right after the request removes the line at
                            // once, through the Disposing handler below.
                            CEnvir.Enqueue(new TownRevive());
                            label.Dispose();
                        };

                        label.MouseWheel += ScrollBar.DoMouseWheel;
                        label.MouseDrag += ScrollBar.DoMouseDrag;
                        label.Disposing += (o, e) =>
                        {
                            // This skips the list edits when the window itself is already
                            // disposed, since the window's own Dispose walks and clears History.
                            if (IsDisposed)
                                return;

                            // Removal is by index, so both lists stay aligned. IndexOf gives −1
                            // when the 250-entry trim has already removed this label before
                            // disposing it. The scroll range is still recomputed in that case.
                            int index = History.IndexOf(label);
                            if (index >= 0)
                            {
                                History.RemoveAt(index);
                                HistoryType.RemoveAt(index);
                            }
                            UpdateScrollBar();

                            ScrollBar.Value = ScrollBar.MaxValue - label.Size.y;
                        };

                        // Announcement2 has no case in any filter switch, so this line is always
                        // shown and always placed. UpdateColours gives it a translucent white
                        // background.
                        label.Tag = MessageType.Announcement2;
                        label.Font = new Font(CEnvir.font, CEnvir.FontSize(14F));
                        UpdateColours(label);

                        // This stores the whole measured size at the text panel's width (286 in
                        // the example above), not the fixed 280 width used for text messages.
                        label.Size = DXLabel.GetHeight(label, TextPanel.Size.x);
                        History.Add(label);
                        HistoryType.Add(MessageType.Announcement2);

                        // The same 250-entry trim as text messages. Disposing a trimmed Death
                        // label runs its handler, which then finds no index.
                        while (History.Count > 250)
                        {
                            DXLabel temp = History[0];
                            History.Remove(temp);
                            HistoryType.RemoveAt(0);
                            temp.Dispose();
                        }

                        bool atBottom = ScrollBar.Value >= ScrollBar.MaxValue - ScrollBar.VisibleSize;

                        UpdateScrollBar();

                        if (atBottom)
                        {
                            ScrollBar.Value = ScrollBar.MaxValue - label.Size.y;
                            // Returns early because the Value write already refreshed the layout
                            // through ValueChanged. The other path falls through to the
                            // UpdateItems call after the switch.
                            return;
                        }
                        break;
                    }
                default:
                    return;
            }

            UpdateItems();
        }

        /// <summary>
        /// Sets the label's colours from the MessageType in its Tag; a Tag of any other type makes
        /// the cast throw. The background is clear except for System, Announcement2 and
        /// GMWhisperIn, which get white at alpha 200. Foregrounds come from the Config colour
        /// settings. Types with no case keep their current colours.
        /// </summary>
        private void UpdateColours(DXLabel label)
        {
            Color bClear = Color.clear;

            switch ((MessageType)label.Tag)
            {
                case MessageType.Normal:
                    label.BackColour = bClear;
                    label.ForeColour = Config.LocalTextColour;
                    break;
                case MessageType.Shout:
                    label.BackColour = bClear;
                    label.ForeColour = Config.ShoutTextColour;
                    break;
                case MessageType.Group:
                    label.BackColour = bClear;
                    label.ForeColour = Config.GroupTextColour;
                    break;
                case MessageType.Announcement:
                    label.BackColour = bClear;
                    label.ForeColour = Config.GlobalTextColour;
                    break;
                case MessageType.Hint:
                    label.BackColour = bClear;
                    label.ForeColour = Config.HintTextColour;
                    break;
                case MessageType.System:
                    label.BackColour = new Color32(255, 255, 255, 200);
                    label.ForeColour = Config.SystemTextColour;
                    break;
                case MessageType.Announcement2:
                    label.BackColour = new Color32(255, 255, 255, 200);
                    label.ForeColour = Config.AnnouncementTextColour;
                    break;
                case MessageType.WhisperIn:
                    label.BackColour = bClear;
                    label.ForeColour = Config.WhisperInTextColour;
                    break;
                case MessageType.GMWhisperIn:
                    label.BackColour = new Color32(255, 255, 255, 200);
                    label.ForeColour = Config.GMWhisperInTextColour;
                    break;
                case MessageType.WhisperOut:
                    label.BackColour = bClear;
                    label.ForeColour = Config.WhisperOutTextColour;
                    break;
                case MessageType.Combat:
                    label.BackColour = bClear;
                    label.ForeColour = Config.GainsTextColour;
                    break;
                case MessageType.Observer:
                    label.BackColour = bClear;
                    label.ForeColour = Config.ObserverTextColour;
                    break;
                case MessageType.Guild:
                    label.BackColour = bClear;
                    label.ForeColour = Config.GuildTextColour;
                    break;
            }
        }

        /// <summary>
        /// The input is cleared before OpenChat runs because OpenChat only writes a prefix into an
        /// empty field. Without the clear, the previous channel's prefix would stay.
        /// </summary>
        private void ChangeMode(ChatMode chat)
        {
            Mode = chat;

            ChatModeControl.Visible = false;
            TextBox.TextBox.GetComponent<InputField>().text = "";

            OpenChat();
        }

        /// <summary>
        /// Fills the input with "/" + name + " " and focuses it; for example, "Name" gives "/Name
        /// ". If this is sent, SendButton stores "/Name" in LastPM.
        /// </summary>
        public void StartPM(string name)
        {
            TextBox.TextBox.GetComponent<InputField>().text = "/" + name + " ";
            TextBox.SetFocus();
        }

        /// <summary>
        /// If the input is empty, inserts the prefix for the current Mode: "!" for Shout, "!!" for
        /// Group, "!~" for Guild, "!@" for Global and "#" for Observer. Whisper gets LastPM
        /// followed by a space when one is set. Local gets nothing. Focus moves to the input in
        /// every case.
        /// </summary>
        public void OpenChat()
        {
            if (string.IsNullOrEmpty(TextBox.TextBox.GetComponent<InputField>().text))
            {
                switch (Mode)
                {
                    case ChatMode.Shout:
                        TextBox.TextBox.GetComponent<InputField>().text = "!";
                        break;
                    case ChatMode.Whisper:
                        // LastPM keeps its leading slash, so "/Name" becomes "/Name ".
                        if (!string.IsNullOrWhiteSpace(LastPM))
                            TextBox.TextBox.GetComponent<InputField>().text = LastPM + " ";
                        break;
                    case ChatMode.Group:
                        TextBox.TextBox.GetComponent<InputField>().text = "!!";
                        break;
                    case ChatMode.Guild:
                        TextBox.TextBox.GetComponent<InputField>().text = "!~";
                        break;
                    case ChatMode.Global:
                        TextBox.TextBox.GetComponent<InputField>().text = "!@";
                        break;
                    case ChatMode.Observer:
                        TextBox.TextBox.GetComponent<InputField>().text = "#";
                        break;
                }
            }

            TextBox.SetFocus();
        }

        /// <summary>
        /// Runs the base dispose first, then tears down this window's own state and children. Each
        /// field is guarded by a null check and an IsDisposed check, so controls already disposed
        /// are not disposed again, and then set to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Writes the backing field so OnModeChanged does not run, since that method
                // touches Room, which is destroyed just below.
                _Mode = ChatMode.Local;

                // Drops all ModeChanged subscribers so they no longer hold references to this
                // window.
                ModeChanged = null;

                UnityEngine.Object.Destroy(Room);
                Room = null;

                LastPM = null;

                // Death labels disposed here fire their Disposing handlers. Those handlers check
                // IsDisposed before touching History.
                if (History != null)
                {
                    for (int i = 0; i < History.Count; i++)
                    {
                        if (History[i] != null)
                        {
                            if (!History[i].IsDisposed)
                                History[i].Dispose();

                            History[i] = null;
                        }
                    }
                    History.Clear();
                    History = null;
                }

                if (TextPanel != null)
                {
                    if (!TextPanel.IsDisposed) TextPanel.Dispose();
                    TextPanel = null;
                }

                if (ScrollBar != null)
                {
                    if (!ScrollBar.IsDisposed) ScrollBar.Dispose();
                    ScrollBar = null;
                }

                if (TextBox != null)
                {
                    if (!TextBox.IsDisposed) TextBox.Dispose();
                    TextBox = null;
                }

                if (ChatModeButton != null)
                {
                    if (!ChatModeButton.IsDisposed)
                        ChatModeButton.Dispose();
                    ChatModeButton = null;
                }
                if (SendButton != null)
                {
                    if (!SendButton.IsDisposed)
                        SendButton.Dispose();
                    SendButton = null;
                }

                if (ChatModeControl != null)
                {
                    if (!ChatModeControl.IsDisposed)
                        ChatModeControl.Dispose();
                    ChatModeControl = null;
                }
                if (LocalChatMode != null)
                {
                    if (!LocalChatMode.IsDisposed)
                        LocalChatMode.Dispose();
                    LocalChatMode = null;
                }
                if (WhisperChatMode != null)
                {
                    if (!WhisperChatMode.IsDisposed)
                        WhisperChatMode.Dispose();
                    WhisperChatMode = null;
                }
                if (GroupChatMode != null)
                {
                    if (!GroupChatMode.IsDisposed)
                        GroupChatMode.Dispose();
                    GroupChatMode = null;
                }
                if (GuildChatMode != null)
                {
                    if (!GuildChatMode.IsDisposed)
                        GuildChatMode.Dispose();
                    GuildChatMode = null;
                }
                if (ShoutChatMode != null)
                {
                    if (!ShoutChatMode.IsDisposed)
                        ShoutChatMode.Dispose();
                    ShoutChatMode = null;
                }
                if (GlobalChatMode != null)
                {
                    if (!GlobalChatMode.IsDisposed)
                        GlobalChatMode.Dispose();
                    GlobalChatMode = null;
                }

                if (OptionControl != null)
                {
                    if (!OptionControl.IsDisposed)
                        OptionControl.Dispose();
                    OptionControl = null;
                }
                if (LocalOption != null)
                {
                    if (!LocalOption.IsDisposed)
                        LocalOption.Dispose();
                    LocalOption = null;
                }
                if (WhisperOption != null)
                {
                    if (!WhisperOption.IsDisposed)
                        WhisperOption.Dispose();
                    WhisperOption = null;
                }
                if (GroupOption != null)
                {
                    if (!GroupOption.IsDisposed)
                        GroupOption.Dispose();
                    GroupOption = null;
                }
                if (GuildOption != null)
                {
                    if (!GuildOption.IsDisposed)
                        GuildOption.Dispose();
                    GuildOption = null;
                }
                if (ShoutOption != null)
                {
                    if (!ShoutOption.IsDisposed)
                        ShoutOption.Dispose();
                    ShoutOption = null;
                }
                if (GlobalOption != null)
                {
                    if (!GlobalOption.IsDisposed)
                        GlobalOption.Dispose();
                    GlobalOption = null;
                }
                if (SystemOption != null)
                {
                    if (!SystemOption.IsDisposed)
                        SystemOption.Dispose();
                    SystemOption = null;
                }
                if (AllOption != null)
                {
                    if (!AllOption.IsDisposed)
                        AllOption.Dispose();
                    AllOption = null;
                }
                if (RoomOption != null)
                {
                    if (!RoomOption.IsDisposed)
                        RoomOption.Dispose();
                    RoomOption = null;
                }
                if (CreateRoomButton != null)
                {
                    if (!CreateRoomButton.IsDisposed)
                        CreateRoomButton.Dispose();
                    CreateRoomButton = null;
                }
                if (JoinRoomButton != null)
                {
                    if (!JoinRoomButton.IsDisposed)
                        JoinRoomButton.Dispose();
                    JoinRoomButton = null;
                }
                if (ExitRoomButton != null)
                {
                    if (!ExitRoomButton.IsDisposed)
                        ExitRoomButton.Dispose();
                    ExitRoomButton = null;
                }
            }
        }
    }


}
