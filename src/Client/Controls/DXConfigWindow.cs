/*
 * Builds and runs the game's settings window: a tabbed panel of checkboxes, colour pickers,
 * sliders, network fields and four auto-cast spell slots that mirror values held in Envir.Config.
 * Awake creates every control once and wires its handlers. OnVisibleChanged copies the current
 * config into the controls whenever the window becomes visible. SaveSettings, bound to the apply
 * button, copies control state back into the config, triggers side effects such as logout,
 * resolution change, chat recolouring and map refresh, and ends with PlayerPrefs.Save. The sound
 * and medicine sliders are the exception: their listeners write config the moment they move.
 * Cancel, Escape and the hidden exit button only hide the window, and Dispose tears down the child
 * controls and clears the static ActiveConfig reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Envir;
using Client.Models;
using Client.Scenes;
using Client.Scenes.Views;
using Library;
using Library.Network.ClientPackets;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Client.Controls
{
    /// <summary>
    /// A DXWindow subclass whose fields are all created in Awake. Only one instance is tracked at a
    /// time: Awake overwrites ActiveConfig, and Dispose clears it only while it still points to
    /// this window, so disposing an older window cannot wipe out a newer one.
    /// </summary>
    public sealed class DXConfigWindow : DXWindow
    {
        /// <summary>
        /// Static handle to the window. Awake sets it to the most recently awakened instance, and
        /// Dispose resets it to null.
        /// </summary>
        public static DXConfigWindow ActiveConfig;

        #region Tabs
        /// <summary>
        /// Covers the window's ClientArea and holds all eight tabs. Awake leaves only the Game and
        /// Sound tab buttons visible, so the other tabs are built and filled but have no visible
        /// button.
        /// </summary>
        private DXTabControl TabControl;

        #region Graphics
        public DXTab GraphicsTab;

        public DXCheckBox FullScreenCheckBox;
        public DXCheckBox InterfaceVersionCheckBox;
        /// <summary>
        /// Hidden in Awake, yet OnVisibleChanged selects its item and SaveSettings still reads it.
        /// Its list holds one item per entry of Globals.ValidResolutions, and each item keeps the
        /// size as a Vector2Int.
        /// </summary>
        private DXComboBox GameSizeComboBox;
        #endregion

        #region Sound
        public DXTab SoundTab;
        /// <summary>
        /// A component on a prefab instance, not a DX control. SystemSlider drives
        /// Envir.Config.MusicVolume and OtherSlider drives Envir.Config.OtherVolume, and both apply
        /// at once through their listeners.
        /// </summary>
        public VolumeMusicSlider volumeMusicSlider;
        #endregion

        #region Game
        public DXTab GameTab;

        /// <summary>
        /// Nine of the game-tab toggles form a linked group with EscapeCloseAllCheckBox: ItemName,
        /// MonsterName, PlayerName, UserHealth, MonsterHealth, DamageNumbers, Pickup,
        /// MonsterBoxVisible and NPCName. Checking any of them clears EscapeCloseAllCheckBox.
        /// Toggling EscapeCloseAllCheckBox sets all nine to the opposite of its own new state.
        /// RightClickDeTargetCheckBox is not part of the group.
        /// </summary>
        private DXCheckBox ItemNameCheckBox;
        private DXCheckBox MonsterNameCheckBox;
        private DXCheckBox PlayerNameCheckBox;
        private DXCheckBox UserHealthCheckBox;
        private DXCheckBox MonsterHealthCheckBox;

        private DXCheckBox DamageNumbersCheckBox;
        private DXCheckBox EscapeCloseAllCheckBox;
        /// <summary>
        /// Hidden in Awake, but its value still travels through Envir.Config.RightClickDeTarget on
        /// every show and every apply.
        /// </summary>
        private DXCheckBox RightClickDeTargetCheckBox;
        private DXCheckBox MonsterBoxVisibleCheckBox;
        private DXCheckBox PickupCheckBox;

        private DXCheckBox NPCNameCheckBox;
        #endregion

        #region Network
        public DXTab NetworkTab;

        /// <summary>
        /// The Network tab's button is hidden. These three controls are still loaded in
        /// OnVisibleChanged and written back in SaveSettings on every apply.
        /// </summary>
        private DXCheckBox UseNetworkConfigCheckBox;
        private DXTextBox IPAddressTextBox;
        /// <summary>
        /// Capped at ushort.MaxValue (65535) with a step of 100. SaveSettings casts Value to int
        /// for Envir.Config.Port.
        /// </summary>
        private DXNumberBox PortBox;
        #endregion

        #region Colours
        public DXTab ColourTab;

        /// <summary>
        /// Each box shows one chat text colour through BackColour; there are thirteen of them.
        /// OnVisibleChanged loads them all. SaveSettings writes back only the ones that differ from
        /// config. ResetColoursButton overwrites the boxes but not the config.
        /// </summary>
        public DXColourControl LocalColourBox;
        public DXColourControl GMWhisperInColourBox;
        public DXColourControl WhisperInColourBox;
        public DXColourControl WhisperOutColourBox;
        public DXColourControl GroupColourBox;
        public DXColourControl GuildColourBox;
        public DXColourControl ShoutColourBox;
        public DXColourControl GlobalColourBox;
        public DXColourControl ObserverColourBox;
        public DXColourControl HintColourBox;
        public DXColourControl SystemColourBox;
        public DXColourControl GainsColourBox;
        public DXColourControl AnnouncementColourBox;

        public DXButton ResetColoursButton;
        #endregion

        #region Help
        public DXTab HelpTab;
        #endregion

        #region TakeMedicineAutomatically
        public DXTab TakeMedicineAutomaticallyTab;

        /// <summary>
        /// Component of the TakeMedicineAutomatically prefab instance. Its BloodDrugSlider,
        /// BlueMedicineSlider and ReturnCitySlider hold percentage thresholds, and each writes to
        /// Envir.Config as it moves while its tab is visible.
        /// </summary>
        public TakeMedicineAutomatically take;

        #endregion

        #region AutomaticCasting
        public DXTab AutomaticCastingTab;

        /// <summary>
        /// Used as a bordered container for the four spell slots. Slot N is made of SpellNImg,
        /// SpellNName, SpellNCheckBox and SpellNKeyLabel.
        /// </summary>
        public DXTabControl Spell;

        /// <summary>
        /// The image Index also acts as a lookup key. SaveSettings compares it with Info.Icon of
        /// the entries in GameScene.Game.MagicSpellKey to find the magic tied to a slot, so
        /// UpdateImgIndex must have set the indexes first.
        /// </summary>
        public DXImageControl Spell1Img;
        public DXImageControl Spell2Img;
        public DXImageControl Spell3Img;
        public DXImageControl Spell4Img;

        public DXLabel Spell1Name;
        public DXLabel Spell2Name;
        public DXLabel Spell3Name;
        public DXLabel Spell4Name;

        public DXCheckBox Spell1CheckBox;
        public DXCheckBox Spell2CheckBox;
        public DXCheckBox Spell3CheckBox;
        public DXCheckBox Spell4CheckBox;

        /// <summary>
        /// Each key label is a child of its slot image, 48x48 and centred, so its text sits over
        /// the icon.
        /// </summary>
        public DXLabel Spell1KeyLabel;
        public DXLabel Spell2KeyLabel;
        public DXLabel Spell3KeyLabel;
        public DXLabel Spell4KeyLabel;

        /// <summary>
        /// Spelldescribe is the bordered box to the right of the slot list. Tips is the component
        /// of a prefab instance placed inside it and shows the help text when the auto-combat tab
        /// button is clicked.
        /// </summary>
        public DXControl Spelldescribe;
        public Tips Tips;

        /// <summary>
        /// Magics that SaveSettings puts back into GameScene.Game.MagicSpellKey when their slot is
        /// checked. Nothing in this class assigns them, and a null magic skips the add.
        /// </summary>
        public ClientUserMagic Spell1Magic;
        public ClientUserMagic Spell2Magic;
        public ClientUserMagic Spell3Magic;
        public ClientUserMagic Spell4Magic;


        /// <summary>
        /// Values paired with Spell1Magic..Spell4Magic when SaveSettings adds them back to
        /// MagicSpellKey.
        /// </summary>
        public SpellKey Spell1Key;
        public SpellKey Spell2Key;
        public SpellKey Spell3Key;
        public SpellKey Spell4Key;

        #endregion



        #endregion

        /// <summary>
        /// Save runs SaveSettings, Cancel runs CancelSettings, and ExitButton is hidden but also
        /// wired to CancelSettings.
        /// </summary>
        private DXButton SaveButton, CancelButton;
        public DXButton ExitButton;

        /// <summary>
        /// Calls base first. Then, only when the window becomes visible, it copies every setting
        /// from Envir.Config into its control; hiding does nothing here. Because every value is
        /// reloaded on each show, any edit left unapplied before hiding is discarded, which is how
        /// Cancel reverts.
        /// </summary>
        public override void OnVisibleChanged(bool oValue, bool nValue)
        {
            base.OnVisibleChanged(oValue, nValue);

            if (!IsVisible) return;

            // Selects the list item whose stored size equals the saved GameSize, even though the
            // combo box itself is hidden.
            GameSizeComboBox.ListBox.SelectItem(Envir.Config.GameSize);

            #region Network
            UseNetworkConfigCheckBox.Checked = Envir.Config.UseNetworkConfig;
            // IP and port are written straight into the Unity InputField components inside the DX
            // boxes. The port is written as its decimal text, and SaveSettings reads it back
            // through PortBox.Value.
            IPAddressTextBox.TextBox.GetComponent<InputField>().text = Envir.Config.IPAddress;
            PortBox.ValueTextBox.TextBox.GetComponent<InputField>().text = Envir.Config.Port.ToString();
            #endregion

            #region Graphics
            FullScreenCheckBox.Checked = Envir.Config.FullScreen;
            InterfaceVersionCheckBox.Checked = Envir.Config.InterfaceVersionSelection;
            #endregion

            #region Game

            ItemNameCheckBox.Checked = Envir.Config.ShowItemNames;
            MonsterNameCheckBox.Checked = Envir.Config.ShowMonsterNames;
            PlayerNameCheckBox.Checked = Envir.Config.ShowPlayerNames;
            UserHealthCheckBox.Checked = Envir.Config.ShowUserHealth;
            MonsterHealthCheckBox.Checked = Envir.Config.ShowMonsterHealth;
            DamageNumbersCheckBox.Checked = Envir.Config.ShowDamageNumbers;

            RightClickDeTargetCheckBox.Checked = Envir.Config.RightClickDeTarget;
            MonsterBoxVisibleCheckBox.Checked = Envir.Config.MonsterBoxVisible;
            PickupCheckBox.Checked = Envir.Config.Pickup;
            NPCNameCheckBox.Checked = Envir.Config.NPCName;
            #endregion

            #region Audio
            // Setting a Unity Slider's value raises onValueChanged when the value changes. The
            // Awake listeners then run here too: they write the same value back into Envir.Config
            // and call AdjustVolume.
            volumeMusicSlider.SystemSlider.value = Envir.Config.MusicVolume;
            volumeMusicSlider.OtherSlider.value = Envir.Config.OtherVolume;


            #endregion

            #region Colours
            LocalColourBox.BackColour = Envir.Config.LocalTextColour;
            GMWhisperInColourBox.BackColour = Envir.Config.GMWhisperInTextColour;
            WhisperInColourBox.BackColour = Envir.Config.WhisperInTextColour;
            WhisperOutColourBox.BackColour = Envir.Config.WhisperOutTextColour;
            GroupColourBox.BackColour = Envir.Config.GroupTextColour;
            GuildColourBox.BackColour = Envir.Config.GuildTextColour;
            ShoutColourBox.BackColour = Envir.Config.ShoutTextColour;
            GlobalColourBox.BackColour = Envir.Config.GlobalTextColour;
            ObserverColourBox.BackColour = Envir.Config.ObserverTextColour;
            HintColourBox.BackColour = Envir.Config.HintTextColour;
            SystemColourBox.BackColour = Envir.Config.SystemTextColour;
            GainsColourBox.BackColour = Envir.Config.GainsTextColour;
            AnnouncementColourBox.BackColour = Envir.Config.AnnouncementTextColour;

            // Set after the nine linked toggles, whose handlers clear this box when they become
            // checked. Setting it last means the saved value is the one that remains.
            EscapeCloseAllCheckBox.Checked = Envir.Config.EscapeCloseAll;
            #endregion
            #region 自动喝药
            // The listeners for these sliders act only while TakeMedicineAutomaticallyTab.Visible
            // is true. Loading the values while that tab is hidden does not refresh the
            // descriptive texts.
            take.BlueMedicineSlider.value = Envir.Config.BlueMedicineSlider;
            take.BloodDrugSlider.value = Envir.Config.BloodDrugSlider;
            take.ReturnCitySlider.value = Envir.Config.ReturnCitySlider;

            #endregion

            #region 自动战斗
            // These overwrite the default of true that Awake gives each spell checkbox.
            Spell1CheckBox.Checked = Envir.Config.Spell1;
            Spell2CheckBox.Checked = Envir.Config.Spell2;
            Spell3CheckBox.Checked = Envir.Config.Spell3;
            Spell4CheckBox.Checked = Envir.Config.Spell4;
            #endregion
        }

        #region Properties

        #region CustomSize
        /// <summary>
        /// Returns false. The window's size is fixed at 694 x 421 in Awake.
        /// </summary>
        public override bool CustomSize
        {
            get { return false; }
        }
        #endregion

        #region AutomaticVisiblity
        /// <summary>
        /// Returns false. In this class the window is hidden explicitly, by CancelSettings and by
        /// the Escape key in OnKeyDown.
        /// </summary>
        public override bool AutomaticVisiblity
        {
            get { return false; }
        }
        #endregion

        /// <summary>
        /// Identifies this window as WindowType.ConfigBox.
        /// </summary>
        public override Client.UserModels.WindowType Type
        {
            get { return Client.UserModels.WindowType.ConfigBox; }
        }

        #endregion
        /// <summary>
        /// Builds the whole UI once. Each control comes from Envir.DXManager.InitObject and is
        /// placed by setting Parent and then Location. Many locations are computed from a sibling's
        /// Location or Size, so a control must be created after the sibling it is positioned from.
        /// Three parts are Unity prefab instances rather than DX controls: the music sliders, the
        /// medicine panel and the tips panel.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            name = "DXConfigWindow";

            // Registers this instance as the static ActiveConfig before any child is built.
            ActiveConfig = this;

            // The window is 694 x 421. The prefab offsets and footer button positions below are
            // derived from these two numbers.
            Size = new Vector2Int(694, 421);
            TitleLabel.Text = "游戏配置";

            HasFooter = true;

            TabControl = Envir.DXManager.InitObject<DXTabControl>();
            TabControl.Parent = this;
            // The tab control takes the client area's location and size, so every tab fills the
            // window body.
            TabControl.Location = ClientArea.Location;
            TabControl.Size = ClientArea.Size;
            #region Game
            GameTab = Envir.DXManager.InitObject<DXTab>();
            GameTab.Parent = TabControl;
            GameTab.Border = true;
            GameTab.TabButton.Label.Text = "游戏";
            #endregion
            #region Sound
            SoundTab = Envir.DXManager.InitObject<DXTab>();
            SoundTab.Parent = TabControl;
            SoundTab.Border = true;
            SoundTab.TabButton.Label.Text = "声音";
            #endregion
            #region Graphics
            GraphicsTab = Envir.DXManager.InitObject<DXTab>();
            GraphicsTab.Parent = TabControl;
            GraphicsTab.Border = true;
            GraphicsTab.TabButton.Label.Text = "图像";
            // From here on, the Graphics, Network, Colour, Help, medicine and auto-combat tabs
            // keep their buttons hidden. Game and Sound stay selectable by button.
            GraphicsTab.TabButton.Visible = false;
            #endregion
            #region Network
            NetworkTab = Envir.DXManager.InitObject<DXTab>();
            NetworkTab.Parent = TabControl;
            NetworkTab.Border = true;
            NetworkTab.TabButton.Label.Text = "网络";
            NetworkTab.TabButton.Visible = false;
            #endregion
            #region Colour
            ColourTab = Envir.DXManager.InitObject<DXTab>();
            ColourTab.Parent = TabControl;
            ColourTab.Border = true;
            ColourTab.TabButton.Label.Text = "颜色";
            ColourTab.TabButton.Visible = false;
            #endregion
            #region Help
            HelpTab = Envir.DXManager.InitObject<DXTab>();
            HelpTab.Parent = TabControl;
            HelpTab.Border = true;
            HelpTab.TabButton.Label.Text = "帮助";
            HelpTab.TabButton.Visible = false;
            #endregion
            #region TakeMedicineAutomatically
            TakeMedicineAutomaticallyTab = Envir.DXManager.InitObject<DXTab>();
            TakeMedicineAutomaticallyTab.Parent = TabControl;
            TakeMedicineAutomaticallyTab.Border = true;
            TakeMedicineAutomaticallyTab.TabButton.Label.Text = "自动喝药";
            TakeMedicineAutomaticallyTab.TabButton.Visible = false;

                #endregion
            #region AutomaticCasting
            AutomaticCastingTab = Envir.DXManager.InitObject<DXTab>();
            AutomaticCastingTab.Parent = TabControl;
            AutomaticCastingTab.Border = true;
            AutomaticCastingTab.TabButton.Label.Text = "自动战斗";
            AutomaticCastingTab.TabButton.Visible = false;
            // The auto-combat tab button relabels the slots for the player's class, clears the old
            // tip text and passes a fixed location to Tips.ShowTips. UpdateImgIndex reads
            // GameScene.Game.User, so this click relies on a game scene with a user.
            AutomaticCastingTab.TabButton.MouseClick += (o, e) =>
            {
                UpdateImgIndex();
                Tips.TipsText.text = "";
                Tips.ShowTips("http://update.example/upload/GameUpdate/ChuanQi3/Tips/AutomaticCombat.txt");
            };

            #endregion

            #region Graphics
            FullScreenCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            FullScreenCheckBox.Label.Text = "全屏";
            FullScreenCheckBox.Parent = GraphicsTab;
            // Right-aligns the checkbox so it ends at x = 67. For example, a checkbox 60 wide
            // starts at x = 7.
            FullScreenCheckBox.Location = new Vector2Int(67 - FullScreenCheckBox.Size.x, 10);
            FullScreenCheckBox.Label.Font =new Font(CEnvir.font,CEnvir.FontSize(15));
            FullScreenCheckBox.Box.FixedSize = true;
            FullScreenCheckBox.Box.Size = new Vector2Int(20, 20);
            // Clicking the box opens a yes/no message box. Yes calls ToggleFullScreen and quits
            // the application. No puts the checkbox back to the saved FullScreen value.
            FullScreenCheckBox.Box.MouseClick += (o, e) =>
            {
                DXMessageBox messageBox = Envir.DXManager.InitObject<DXMessageBox>();
                messageBox.message = "切换全屏需要重启游戏，是否切换？";
                messageBox.caption = "切换全屏";
                messageBox.buttons = DXMessageBoxButtons.YesNo;
                messageBox.YesButton.MouseClick += (a, b) =>
                {
                    Envir.DXManager.ToggleFullScreen();
                    // Application.Quit ends the player, so the new fullscreen state takes effect
                    // on the next launch. In the Unity editor the call is ignored.
                    Application.Quit();
                };
                messageBox.NoButton.MouseClick += (c, d) =>
                {
                    FullScreenCheckBox.Checked = Envir.Config.FullScreen;
                };
            };

            InterfaceVersionCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            InterfaceVersionCheckBox.Label.Text = "1.45界面";
            InterfaceVersionCheckBox.Parent = GraphicsTab;
            // Placed at x = 196 plus its own width. SaveSettings compares its state with
            // Envir.Config.InterfaceVersionSelection to decide whether a logout is needed.
            InterfaceVersionCheckBox.Location = new Vector2Int(196 + InterfaceVersionCheckBox.Size.x, 10);
            InterfaceVersionCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            InterfaceVersionCheckBox.Box.FixedSize = true;
            InterfaceVersionCheckBox.Box.Size = new Vector2Int(20, 20);

            DXLabel label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "分辨率:";
            label.Outline = true;
            label.Parent = GraphicsTab;
            // Right-aligns the label to end at x = 104, where the combo box starts. Both the label
            // and the combo box are hidden.
            label.Location = new Vector2Int(104 - label.Size.x, 35);
            label.Visible = false;

            GameSizeComboBox = Envir.DXManager.InitObject<DXComboBox>();
            GameSizeComboBox.Parent = GraphicsTab;
            GameSizeComboBox.Location = new Vector2Int(104, 35);
            GameSizeComboBox.Size = new Vector2Int(100, 16);
            GameSizeComboBox.Visible = false;
            // Each item keeps the resolution as a Vector2Int in Item, and SaveSettings reads that
            // back through SelectedItem.
            foreach (Library.MyDrawing.Size resolution in Globals.ValidResolutions)
            {
                DXListBoxItem item = Envir.DXManager.InitObject<DXListBoxItem>();
                item.Parent = GameSizeComboBox.ListBox;
                // Each entry is shown as width, " x ", height. For example, a 1024 by 768
                // resolution is shown as "1024 x 768".
                item.Label.Text = string.Format("{0} x {1}", resolution.Width, resolution.Height);
                item.Item = new Vector2Int(resolution.Width, resolution.Height);
            }
            #endregion

            #region Sound

            // Loads the MusicSlider prefab from a Resources folder and instantiates it. The
            // prefab's transform is then parented under the Sound tab.
            var load = Resources.Load("Prefabs/MusicSlider") as GameObject;
            GameObject gameVolumeMusic = Instantiate(load);
            volumeMusicSlider = gameVolumeMusic.GetComponent<VolumeMusicSlider>();
            volumeMusicSlider.transform.SetParent(SoundTab.transform);
            // Centres the prefab horizontally from the window size using integer division. With
            // 694 x 421: x = 347 - 9 = 338 and y = -210 + 66 = -144.
            volumeMusicSlider.transform.localPosition = new Vector3(this.Size.x / 2 - 9, -this.Size.y / 2 + 66, 0);
            volumeMusicSlider.SystemSlider.onValueChanged.AddListener((float i) =>
            {
                // The float slider value is truncated to an int, so 42.7 becomes 42. The value is
                // stored and applied right away, so neither SaveSettings nor Cancel affects
                // volume.
                Envir.Config.MusicVolume = (int)volumeMusicSlider.SystemSlider.value;
                Envir.DXSoundManager.AdjustVolume(SoundType.Music);
            });

            volumeMusicSlider.OtherSlider.onValueChanged.AddListener((float i) =>
            {
                Envir.Config.OtherVolume = (int)volumeMusicSlider.OtherSlider.value;
                Envir.DXSoundManager.AdjustVolume(SoundType.System);
            });
            #endregion

            #region Game

            // Layout shared by the game toggles: a fixed 20x20 box at (96, 4) inside the checkbox,
            // right of its label. The toggles sit on a grid with columns at x = 10, 280 and 545,
            // and rows 50 apart starting at y = 10.
            ItemNameCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            ItemNameCheckBox.Label.Text = "物品名称:";
            ItemNameCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            ItemNameCheckBox.Parent = GameTab;
            ItemNameCheckBox.Box.FixedSize = true;
            ItemNameCheckBox.Box.Size = new Vector2Int(20, 20);
            ItemNameCheckBox.Box.Location = new Vector2Int(96, 4);
            ItemNameCheckBox.Location = new Vector2Int(10, 10);
            // Checking item names clears EscapeCloseAllCheckBox. Unlike the other linked toggles,
            // this handler does not call CloseAll.
            ItemNameCheckBox.CheckedChanged += (o, e) =>
            {
                if (ItemNameCheckBox.Checked)
                    EscapeCloseAllCheckBox.Checked = false;
            };

            MonsterNameCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            MonsterNameCheckBox.Label.Text = "怪物名称:";
            MonsterNameCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            MonsterNameCheckBox.Parent = GameTab;
            MonsterNameCheckBox.Box.FixedSize = true;
            MonsterNameCheckBox.Box.Size = new Vector2Int(20, 20);
            MonsterNameCheckBox.Box.Location = new Vector2Int(96, 4);
            MonsterNameCheckBox.Location = new Vector2Int(280, 10);
            MonsterNameCheckBox.CheckedChanged += (o, e) =>
            {
                if (MonsterNameCheckBox.Checked)
                    EscapeCloseAllCheckBox.Checked = false;
                // After the box changes, CloseAll clears EscapeCloseAllCheckBox if all nine linked
                // toggles are now checked.
                CloseAll();
            };

            PlayerNameCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            PlayerNameCheckBox.Label.Text = "玩家名称:";
            PlayerNameCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            PlayerNameCheckBox.Parent = GameTab;
            PlayerNameCheckBox.Box.FixedSize = true;
            PlayerNameCheckBox.Box.Size = new Vector2Int(20, 20);
            PlayerNameCheckBox.Box.Location = new Vector2Int(96, 4);
            PlayerNameCheckBox.Location = new Vector2Int(545, 10);
            PlayerNameCheckBox.CheckedChanged += (o, e) =>
            {
                if (PlayerNameCheckBox.Checked)
                    EscapeCloseAllCheckBox.Checked = false;
                CloseAll();
            };

            UserHealthCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            UserHealthCheckBox.Label.Text = "玩家生命:";
            UserHealthCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            UserHealthCheckBox.Parent = GameTab;
            UserHealthCheckBox.Box.FixedSize = true;
            UserHealthCheckBox.Box.Size = new Vector2Int(20, 20);
            UserHealthCheckBox.Box.Location = new Vector2Int(96, 4);
            // Placed one row (50) below item names, at (10, 60). Monster health and damage numbers
            // follow the same pattern under their own column heads.
            UserHealthCheckBox.Location = new Vector2Int(ItemNameCheckBox.Location.x, ItemNameCheckBox.Location.y + 50);
            UserHealthCheckBox.CheckedChanged += (o, e) =>
            {
                if (UserHealthCheckBox.Checked)
                    EscapeCloseAllCheckBox.Checked = false;

                CloseAll();
            };

            MonsterHealthCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            MonsterHealthCheckBox.Label.Text = "怪物生命:";
            MonsterHealthCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            MonsterHealthCheckBox.Parent = GameTab;
            MonsterHealthCheckBox.Box.FixedSize = true;
            MonsterHealthCheckBox.Box.Size = new Vector2Int(20, 20);
            MonsterHealthCheckBox.Box.Location = new Vector2Int(96, 4);
            MonsterHealthCheckBox.Location = new Vector2Int(MonsterNameCheckBox.Location.x, MonsterNameCheckBox.Location.y + 50);
            MonsterHealthCheckBox.CheckedChanged += (o, e) =>
            {
                if (MonsterHealthCheckBox.Checked)
                    EscapeCloseAllCheckBox.Checked = false;

                CloseAll();
            };

            DamageNumbersCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            DamageNumbersCheckBox.Label.Text = "伤害数字:";
            DamageNumbersCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            DamageNumbersCheckBox.Parent = GameTab;
            DamageNumbersCheckBox.Box.FixedSize = true;
            DamageNumbersCheckBox.Box.Size = new Vector2Int(20, 20);
            DamageNumbersCheckBox.Box.Location = new Vector2Int(96, 4);
            DamageNumbersCheckBox.Location = new Vector2Int(PlayerNameCheckBox.Location.x, PlayerNameCheckBox.Location.y + 50);
            DamageNumbersCheckBox.CheckedChanged += (o, e) =>
            {
                if (DamageNumbersCheckBox.Checked)
                    EscapeCloseAllCheckBox.Checked = false;

                CloseAll();
            };


            NPCNameCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            NPCNameCheckBox.Label.Text = "显示地图NPC名称:";
            NPCNameCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            NPCNameCheckBox.Parent = GameTab;
            NPCNameCheckBox.Box.FixedSize = true;
            NPCNameCheckBox.Box.Size = new Vector2Int(20, 20);
            NPCNameCheckBox.Box.Location = new Vector2Int(96, 4);
            NPCNameCheckBox.Location = new Vector2Int(UserHealthCheckBox.Location.x, UserHealthCheckBox.Location.y + 50);
            // Reacts to clicks on the box rather than to CheckedChanged. Setting Checked from
            // code, as the EscapeCloseAllCheckBox handlers do, therefore does not run this
            // handler.
            NPCNameCheckBox.Box.MouseClick += (o, e) =>
            {
                if (NPCNameCheckBox.Checked)
                    EscapeCloseAllCheckBox.Checked = false;
                CloseAll();
            };

            // Placed at (10, 160), one row below NPC names.
            EscapeCloseAllCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            EscapeCloseAllCheckBox.Label.Text = "全部关闭:";
            EscapeCloseAllCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            EscapeCloseAllCheckBox.Parent = GameTab;
            EscapeCloseAllCheckBox.Box.FixedSize = true;
            EscapeCloseAllCheckBox.Box.Size = new Vector2Int(20, 20);
            EscapeCloseAllCheckBox.Box.Location = new Vector2Int(96, 4);
            EscapeCloseAllCheckBox.Location = new Vector2Int(NPCNameCheckBox.Location.x, NPCNameCheckBox.Location.y + 50);
            // Flips its own Checked, then pushes the opposite state to all nine linked toggles.
            // When it becomes checked, every linked toggle is turned off; when it becomes
            // unchecked, every linked toggle is turned on.
            EscapeCloseAllCheckBox.Box.MouseClick += (o, e) =>
            {
                EscapeCloseAllCheckBox.Checked = !EscapeCloseAllCheckBox.Checked;
                if (EscapeCloseAllCheckBox.Checked)
                {
                    ItemNameCheckBox.Checked = false;
                    MonsterNameCheckBox.Checked = false;
                    PlayerNameCheckBox.Checked = false;
                    UserHealthCheckBox.Checked = false;
                    MonsterHealthCheckBox.Checked = false;
                    DamageNumbersCheckBox.Checked = false;
                    PickupCheckBox.Checked = false;
                    MonsterBoxVisibleCheckBox.Checked = false;
                    NPCNameCheckBox.Checked = false;


                }
                else
                {
                    ItemNameCheckBox.Checked = true;
                    MonsterNameCheckBox.Checked = true;
                    PlayerNameCheckBox.Checked = true;
                    UserHealthCheckBox.Checked = true;
                    MonsterHealthCheckBox.Checked = true;
                    DamageNumbersCheckBox.Checked = true;
                    PickupCheckBox.Checked = true;
                    MonsterBoxVisibleCheckBox.Checked = true;
                    NPCNameCheckBox.Checked = true;

                }
            };

            // Repeats the box handler so that clicking the label text has the same effect as
            // clicking the box.
            EscapeCloseAllCheckBox.Label.MouseClick += (o, e) =>
            {
                EscapeCloseAllCheckBox.Checked = !EscapeCloseAllCheckBox.Checked;
                if (EscapeCloseAllCheckBox.Checked)
                {
                    ItemNameCheckBox.Checked = false;
                    MonsterNameCheckBox.Checked = false;
                    PlayerNameCheckBox.Checked = false;
                    UserHealthCheckBox.Checked = false;
                    MonsterHealthCheckBox.Checked = false;
                    DamageNumbersCheckBox.Checked = false;
                    PickupCheckBox.Checked = false;
                    MonsterBoxVisibleCheckBox.Checked = false;
                    NPCNameCheckBox.Checked = false;


                }
                else
                {
                    ItemNameCheckBox.Checked = true;
                    MonsterNameCheckBox.Checked = true;
                    PlayerNameCheckBox.Checked = true;
                    UserHealthCheckBox.Checked = true;
                    MonsterHealthCheckBox.Checked = true;
                    DamageNumbersCheckBox.Checked = true;
                    PickupCheckBox.Checked = true;
                    MonsterBoxVisibleCheckBox.Checked = true;
                    NPCNameCheckBox.Checked = true;

                }
            };
            #region 取消目标

            RightClickDeTargetCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            RightClickDeTargetCheckBox.Label.Text = "右键单击取消目标:";
            RightClickDeTargetCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            RightClickDeTargetCheckBox.Parent = GameTab;
            RightClickDeTargetCheckBox.Box.FixedSize = true;
            RightClickDeTargetCheckBox.Box.Size = new Vector2Int(20, 20);
            RightClickDeTargetCheckBox.Box.Location = new Vector2Int(96, 4);
            RightClickDeTargetCheckBox.Hint = "如果开启，右键点击移动也会移除怪物目标.";
            // Sits one row below monster health at (280, 110) and is then hidden. PickupCheckBox
            // later takes the same spot.
            RightClickDeTargetCheckBox.Location = new Vector2Int(MonsterHealthCheckBox.Location.x, MonsterHealthCheckBox.Location.y + 50);
            RightClickDeTargetCheckBox.Visible = false;


            MonsterBoxVisibleCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            MonsterBoxVisibleCheckBox.Label.Text = "显示怪物信息:";
            MonsterBoxVisibleCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            MonsterBoxVisibleCheckBox.Parent = GameTab;
            MonsterBoxVisibleCheckBox.Box.FixedSize = true;
            MonsterBoxVisibleCheckBox.Box.Size = new Vector2Int(20, 20);
            MonsterBoxVisibleCheckBox.Box.Location = new Vector2Int(96, 4);
            // Shifted 41 left of the damage-numbers column and one row down: x = 545 - 41 = 504, y
            // = 60 + 50 = 110.
            MonsterBoxVisibleCheckBox.Location = new Vector2Int(DamageNumbersCheckBox.Location.x - 41, DamageNumbersCheckBox.Location.y + 50);
            MonsterBoxVisibleCheckBox.CheckedChanged += (o, e) =>
            {
                if (MonsterBoxVisibleCheckBox.Checked)
                    EscapeCloseAllCheckBox.Checked = false;

                CloseAll();
            };

            PickupCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            PickupCheckBox.Label.Text = "自动拾取:";
            PickupCheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            PickupCheckBox.Parent = GameTab;
            PickupCheckBox.Box.FixedSize = true;
            PickupCheckBox.Box.Size = new Vector2Int(20, 20);
            PickupCheckBox.Box.Location = new Vector2Int(96, 4);
            // Uses the same location as the hidden RightClickDeTargetCheckBox, (280, 110).
            PickupCheckBox.Location = new Vector2Int(MonsterHealthCheckBox.Location.x, MonsterHealthCheckBox.Location.y + 50);
            PickupCheckBox.CheckedChanged += (o, e) =>
            {
                if (PickupCheckBox.Checked)
                    EscapeCloseAllCheckBox.Checked = false;

                CloseAll();
            };
            #endregion

            #endregion

            #region Network

            UseNetworkConfigCheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            UseNetworkConfigCheckBox.Label.Text = "使用配置:";
            UseNetworkConfigCheckBox.Parent = NetworkTab;
            // The initial state set here is replaced by Envir.Config.UseNetworkConfig in
            // OnVisibleChanged each time the window is shown.
            UseNetworkConfigCheckBox.Checked = Envir.Config.FullScreen;
            UseNetworkConfigCheckBox.Location = new Vector2Int(120 - UseNetworkConfigCheckBox.Size.x, 10);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "IP 地址:";
            label.Outline = true;
            label.Parent = NetworkTab;
            label.Location = new Vector2Int(104 - label.Size.x, 35);

            IPAddressTextBox = Envir.DXManager.InitObject<DXTextBox>();
            IPAddressTextBox.Parent = NetworkTab;
            IPAddressTextBox.Location = new Vector2Int(104, 35);
            IPAddressTextBox.Size = new Vector2Int(100, 16);
            // Sets the Unity RectTransform size as well, so the underlying rect matches the 100x16
            // DX size.
            IPAddressTextBox.GetComponent<RectTransform>().sizeDelta = new Vector2Int(100, 16);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "Port:";
            label.Outline = true;
            label.Parent = NetworkTab;
            label.Location = new Vector2Int(104 - label.Size.x, 60);

            PortBox = Envir.DXManager.InitObject<DXNumberBox>();
            PortBox.Parent = NetworkTab;
            // Each step of the number box changes the port by 100.
            PortBox.Change = 100;
            PortBox.MaxValue = ushort.MaxValue;
            PortBox.Location = new Vector2Int(104, 60);

            #endregion

            #region Colour

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "本地信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            // Colour labels are right-aligned by subtracting their width from a column anchor: 90,
            // 325/330 and 570/580. The colour boxes sit at x = 120, 356 and 609. Rows are at y =
            // 5, 50, 100, 150 and 200.
            label.Location = new Vector2Int(90 - label.Size.x, 5);
            label.Font = new Font(CEnvir.font,CEnvir.FontSize(15));
            LocalColourBox = Envir.DXManager.InitObject<DXColourControl>();
            LocalColourBox.Parent = ColourTab;
            LocalColourBox.Location = new Vector2Int(120, 5);
            // Each colour box is 40 wide and as tall as its label, so the two line up in a row.
            LocalColourBox.Size = new Vector2Int(40, label.Size.y);


            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "GM信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(330 - label.Size.x, 5);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            GMWhisperInColourBox = Envir.DXManager.InitObject<DXColourControl>();
            GMWhisperInColourBox.Parent = ColourTab;
            GMWhisperInColourBox.Location = new Vector2Int(356, 5);
            GMWhisperInColourBox.Size = new Vector2Int(40, label.Size.y);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "收到信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(580 - label.Size.x, 5);
            label.Font =new Font(CEnvir.font, CEnvir.FontSize(15));
            WhisperInColourBox = Envir.DXManager.InitObject<DXColourControl>();
            WhisperInColourBox.Parent = ColourTab;
            WhisperInColourBox.Location = new Vector2Int(609, 5);
            WhisperInColourBox.Size = new Vector2Int(40, label.Size.y);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "发出信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(90 - label.Size.x, 50);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15)); 
            WhisperOutColourBox = Envir.DXManager.InitObject<DXColourControl>();
            WhisperOutColourBox.Parent = ColourTab;
            WhisperOutColourBox.Location = new Vector2Int(120, 50);
            WhisperOutColourBox.Size = new Vector2Int(40, label.Size.y);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "组队信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(325 - label.Size.x, 50);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            GroupColourBox = Envir.DXManager.InitObject<DXColourControl>();
            GroupColourBox.Parent = ColourTab;
            GroupColourBox.Location = new Vector2Int(356, 50);
            GroupColourBox.Size = new Vector2Int(40, label.Size.y);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "行会信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(580 - label.Size.x, 50);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            GuildColourBox = Envir.DXManager.InitObject<DXColourControl>();
            GuildColourBox.Parent = ColourTab;
            GuildColourBox.Location = new Vector2Int(609, 50);
            GuildColourBox.Size = new Vector2Int(40, label.Size.y);


            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "喊话信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(90 - label.Size.x, 100);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            ShoutColourBox = Envir.DXManager.InitObject<DXColourControl>();
            ShoutColourBox.Parent = ColourTab;
            ShoutColourBox.Location = new Vector2Int(120, 100);
            ShoutColourBox.Size = new Vector2Int(40, label.Size.y);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "全服信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(325 - label.Size.x, 100);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            GlobalColourBox = Envir.DXManager.InitObject<DXColourControl>();
            GlobalColourBox.Parent = ColourTab;
            GlobalColourBox.Location = new Vector2Int(356, 100);
            GlobalColourBox.Size = new Vector2Int(40, label.Size.y);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "观察者信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(570 - label.Size.x, 100);
            label.Font =new Font(CEnvir.font, CEnvir.FontSize(15));
            ObserverColourBox = Envir.DXManager.InitObject<DXColourControl>();
            ObserverColourBox.Parent = ColourTab;
            ObserverColourBox.Location = new Vector2Int(609, 100);
            ObserverColourBox.Size = new Vector2Int(40, label.Size.y);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "提示信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(90 - label.Size.x, 150);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            HintColourBox = Envir.DXManager.InitObject<DXColourControl>();
            HintColourBox.Parent = ColourTab;
            HintColourBox.Location = new Vector2Int(120, 150);
            HintColourBox.Size = new Vector2Int(40, label.Size.y);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "系统信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(325 - label.Size.x, 150);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            SystemColourBox = Envir.DXManager.InitObject<DXColourControl>();
            SystemColourBox.Parent = ColourTab;
            SystemColourBox.Location = new Vector2Int(356, 150);
            SystemColourBox.Size = new Vector2Int(40, label.Size.y);

            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "收益信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(580 - label.Size.x, 150);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            GainsColourBox = Envir.DXManager.InitObject<DXColourControl>();
            GainsColourBox.Parent = ColourTab;
            GainsColourBox.Location = new Vector2Int(609, 150);
            GainsColourBox.Size = new Vector2Int(40, label.Size.y);


            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "公告信息:";
            label.Outline = true;
            label.Parent = ColourTab;
            label.Location = new Vector2Int(90 - label.Size.x, 200);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            AnnouncementColourBox = Envir.DXManager.InitObject<DXColourControl>();
            AnnouncementColourBox.Parent = ColourTab;
            AnnouncementColourBox.Location = new Vector2Int(120, 200);
            AnnouncementColourBox.Size = new Vector2Int(40, label.Size.y);

            ResetColoursButton = Envir.DXManager.InitObject<DXButton>();
            ResetColoursButton.Parent = ColourTab;
            ResetColoursButton.Location = new Vector2Int(265, 200);
            ResetColoursButton.Size = new Vector2Int(120, DefaultHeight);
            ResetColoursButton.ButtonType = ButtonType.Default;
            ResetColoursButton.Label.Text = "重置全部";
            // Restores default colours in the boxes only. Nothing reaches Envir.Config until Save
            // is clicked. Hex byte components are scaled into Unity's 0..1 range; for example,
            // 0x7f / 255f is about 0.498.
            ResetColoursButton.MouseClick += (o, e) =>
            {
                LocalColourBox.BackColour = Color.white;
                GMWhisperInColourBox.BackColour = Color.red;
                WhisperInColourBox.BackColour = Color.cyan;
                WhisperOutColourBox.BackColour = new Color(0x7f / 255f, 1.0f, 0xd4 / 255f);
                GroupColourBox.BackColour = new Color(0xdd / 255f, 0xa0 / 255f, 0xdd / 255f);
                GuildColourBox.BackColour = new Color(1.0f, 0xb6 / 255f, 0xc1 / 255f);
                ShoutColourBox.BackColour = Color.yellow;
                GlobalColourBox.BackColour = new Color(0, 1.0f, 0);
                ObserverColourBox.BackColour = new Color(0xc0 / 255f, 0xc0 / 255f, 0xC0 / 255f);
                HintColourBox.BackColour = new Color(0xfa / 255f, 0xeb / 255f, 0xd7 / 255f);
                SystemColourBox.BackColour = Color.red;
                GainsColourBox.BackColour = new Color(0xad / 255f, 1.0f, 0x2f / 255f);
                AnnouncementColourBox.BackColour = new Color(0, 0, 0x8b / 255f);
            };
            #endregion
            #region Help
            #region TakeMedicineAutomatically
            // Instantiates the medicine prefab under its tab. The offset comes from the window
            // size: x = 347 - 6 = 341, y = -210 + 66 = -144.
            var takeLoad = Resources.Load("Prefabs/TakeMedicineAutomatically") as GameObject;
            GameObject Take = Instantiate(takeLoad);
            take = Take.GetComponent<TakeMedicineAutomatically>();

            take.transform.SetParent(TakeMedicineAutomaticallyTab.transform);
            take.transform.localPosition = new Vector3(this.Size.x / 2 - 6, -this.Size.y / 2 + 66, 0);
            // While the medicine tab is visible, this stores the truncated percentage and rebuilds
            // the description from the slider value and the configured item's name. For example, a
            // value of 30 gives HP below 30% followed by that item's name.
            take.BloodDrugSlider.onValueChanged.AddListener((float i) => {
                if (TakeMedicineAutomaticallyTab.Visible)
                {
                    Envir.Config.BloodDrugSlider = (int)take.BloodDrugSlider.value;
                    // The item shown is looked up from the configured index each time the slider
                    // moves, so the text follows the current Envir.Config.BloodDrugIndex.
                    ItemInfo itemInfo = Globals.GetItemInfo(Envir.Config.BloodDrugIndex);
                    take.BloodDrug = itemInfo.ItemName;
                    take.BloodDrugText.text = "HP低于" + take.BloodDrugSlider.value.ToString() + "%自动使用" + take.BloodDrug;
                }
            });
            // Same pattern as the first listener, using the MP threshold and
            // Envir.Config.BlueMedicineIndex.
            take.BlueMedicineSlider.onValueChanged.AddListener((float i) => {
                if (TakeMedicineAutomaticallyTab.Visible)
                {
                    Envir.Config.BlueMedicineSlider = (int)take.BlueMedicineSlider.value;
                    ItemInfo itemInfo = Globals.GetItemInfo(Envir.Config.BlueMedicineIndex);
                    take.BlueMedicine = itemInfo.ItemName;
                    take.BlueMedicineText.text = "MP低于" + take.BlueMedicineSlider.value.ToString() + "%自动使用" + take.BlueMedicine;
                }
            });
            // Same pattern again, using an HP threshold and Envir.Config.ReturnCityIndex.
            take.ReturnCitySlider.onValueChanged.AddListener((float i) => {
                if (TakeMedicineAutomaticallyTab.Visible)
                {
                    Envir.Config.ReturnCitySlider = (int)take.ReturnCitySlider.value;
                    ItemInfo itemInfo = Globals.GetItemInfo(Envir.Config.ReturnCityIndex);
                    take.ReturnCity = itemInfo.ItemName;
                    take.ReturnCityText.text = "HP低于" + take.ReturnCitySlider.value.ToString() + "%自动使用" + take.ReturnCity;
                }
            });

            #endregion

            #endregion

            #region AutomaticCasting
            label = Envir.DXManager.InitObject<DXLabel>();
            label.Text = "自动战斗技能顺序配置";
            label.Outline = true;
            label.Parent = AutomaticCastingTab;
            // The heading's x position is its own width plus 80, so it shifts right as the text
            // gets wider.
            label.Location = new Vector2Int(label.Size.x + 80, 6);
            label.Font = new Font(CEnvir.font, CEnvir.FontSize(15));
            label.ForeColour = Color.white;

            Spell = Envir.DXManager.InitObject<DXTabControl>();
            Spell.Parent = AutomaticCastingTab;
            // A 270x250 box at (10, 31). The description box starts at x = 270 + 10 = 280.
            Spell.Location = new Vector2Int(10, 31);
            Spell.Size = new Vector2Int(270, 250);
            Spell.Border = true;
            Spell.BorderColour = Color.yellow;

            Spell1Img = Envir.DXManager.InitObject<DXImageControl>();
            Spell1Img.Parent = Spell;
            Spell1Img.LibraryFile = LibraryFile.ProgUse;
            // Slot images are 48x48, drawn from LibraryFile.ProgUse, and stacked with a 15 pixel
            // gap. Their y positions are 5, 68, 131 and 194.
            Spell1Img.Location = new Vector2Int(5, 5);
            Spell1Img.FixedSize = true;
            Spell1Img.Size = new Vector2Int(48, 48);

           

            Spell1KeyLabel = Envir.DXManager.InitObject<DXLabel>();
            Spell1KeyLabel.Parent = Spell1Img;
            Spell1KeyLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10),FontStyle.Bold);
            Spell1KeyLabel.IsControl = false;
            Spell1KeyLabel.ForeColour = new Color(0x7f / 255f, 1.0f, 0xd4 / 255f);
            Spell1KeyLabel.AutoSize = false;
            Spell1KeyLabel.Size = new Vector2Int(48, 48);
            Spell1KeyLabel.DrawFormat = TextAnchor.MiddleCenter;
            // Keeps the key label anchored to the bottom-right corner of its image. With both at
            // 48x48 the location works out to (48 - 48, 48 - 48) = (0, 0).
            Spell1KeyLabel.SizeChanged += (o, e) =>
            {
                Spell1KeyLabel.Location = new Vector2Int(Spell1Img.Size.x - Spell1KeyLabel.Size.x, Spell1Img.Size.y - Spell1KeyLabel.Size.y);
            };

            Spell1Name = Envir.DXManager.InitObject<DXLabel>();
            Spell1Name.Parent = Spell;
            // The name starts 76 to the right of the image (x = 81), and its checkbox sits 30
            // below it.
            Spell1Name.Location = new Vector2Int(Spell1Img.Location.x + 76, Spell1Img.Location.y);
            // Placeholder slot text that UpdateImgIndex replaces for each class.
            Spell1Name.Text = "技能：施毒术";
            Spell1Name.ForeColour = Color.white;
            Spell1Name.Font = new Font(CEnvir.font, CEnvir.FontSize(11));

            Spell1CheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            Spell1CheckBox.Label.Text = "技能开关:";
            Spell1CheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(10));
            Spell1CheckBox.Label.ForeColour = Color.white;
            Spell1CheckBox.Parent = Spell;
            Spell1CheckBox.Location = new Vector2Int(Spell1Name.Location.x, Spell1Name.Location.y + 30) ;
            // Defaults to checked. OnVisibleChanged overwrites this with Envir.Config.Spell1 on
            // each show.
            Spell1CheckBox.Checked = true;

            Spell2Img = Envir.DXManager.InitObject<DXImageControl>();
            Spell2Img.Parent = Spell;
            Spell2Img.LibraryFile = LibraryFile.ProgUse;
            Spell2Img.Location = new Vector2Int(5, Spell1Img.Location.y + Spell1Img.Size.y + 15);
            Spell2Img.FixedSize = true;
            Spell2Img.Size = new Vector2Int(48, 48);

            Spell2KeyLabel = Envir.DXManager.InitObject<DXLabel>();
            Spell2KeyLabel.Parent = Spell2Img;
            Spell2KeyLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10), FontStyle.Bold);
            Spell2KeyLabel.IsControl = false;
            Spell2KeyLabel.ForeColour = new Color(0x7f / 255f, 1.0f, 0xd4 / 255f);
            Spell2KeyLabel.AutoSize = false;
            Spell2KeyLabel.Size = new Vector2Int(48, 48);
            Spell2KeyLabel.DrawFormat = TextAnchor.MiddleCenter;
            Spell2KeyLabel.SizeChanged += (o, e) =>
            {
                Spell2KeyLabel.Location = new Vector2Int(Spell2Img.Size.x - Spell2KeyLabel.Size.x, Spell2Img.Size.y - Spell2KeyLabel.Size.y);
            };

            Spell2Name = Envir.DXManager.InitObject<DXLabel>();
            Spell2Name.Parent = Spell;
            Spell2Name.Location = new Vector2Int(Spell2Img.Location.x + 76, Spell2Img.Location.y);
            Spell2Name.Text = "技能：灵魂火符";
            Spell2Name.ForeColour = Color.white;
            Spell2Name.Font = new Font(CEnvir.font, CEnvir.FontSize(11));

            Spell2CheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            Spell2CheckBox.Label.Text = "技能开关:";
            Spell2CheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(10));
            Spell2CheckBox.Label.ForeColour = Color.white;
            Spell2CheckBox.Parent = Spell;
            Spell2CheckBox.Location = new Vector2Int(Spell2Name.Location.x, Spell2Name.Location.y + 30);
            Spell2CheckBox.Checked = true;

            Spell3Img = Envir.DXManager.InitObject<DXImageControl>();
            Spell3Img.Parent = Spell;
            Spell3Img.LibraryFile = LibraryFile.ProgUse;
            Spell3Img.Location = new Vector2Int(5, Spell2Img.Location.y + Spell2Img.Size.y + 15);
            Spell3Img.FixedSize = true;
            Spell3Img.Size = new Vector2Int(48, 48);

            Spell3KeyLabel = Envir.DXManager.InitObject<DXLabel>();
            Spell3KeyLabel.Parent = Spell3Img;
            Spell3KeyLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10), FontStyle.Bold);
            Spell3KeyLabel.IsControl = false;
            Spell3KeyLabel.ForeColour = new Color(0x7f / 255f, 1.0f, 0xd4 / 255f);
            Spell3KeyLabel.AutoSize = false;
            Spell3KeyLabel.Size = new Vector2Int(48, 48);
            Spell3KeyLabel.DrawFormat = TextAnchor.MiddleCenter;
            Spell3KeyLabel.SizeChanged += (o, e) =>
            {
                Spell3KeyLabel.Location = new Vector2Int(Spell3Img.Size.x - Spell3KeyLabel.Size.x, Spell3Img.Size.y - Spell3KeyLabel.Size.y);
            };

            Spell3Name = Envir.DXManager.InitObject<DXLabel>();
            Spell3Name.Parent = Spell;
            Spell3Name.Location = new Vector2Int(Spell3Img.Location.x + 76, Spell3Img.Location.y);
            Spell3Name.Text = "技能：月魂凌波";
            Spell3Name.ForeColour = Color.white;
            Spell3Name.Font = new Font(CEnvir.font, CEnvir.FontSize(11));

            Spell3CheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            Spell3CheckBox.Label.Text = "技能开关:";
            Spell3CheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(10));
            Spell3CheckBox.Label.ForeColour = Color.white;
            Spell3CheckBox.Parent = Spell;
            Spell3CheckBox.Location = new Vector2Int(Spell3Name.Location.x, Spell3Name.Location.y + 30);
            Spell3CheckBox.Checked = true;

            Spell4Img = Envir.DXManager.InitObject<DXImageControl>();
            Spell4Img.Parent = Spell;
            Spell4Img.LibraryFile = LibraryFile.ProgUse;
            Spell4Img.Location = new Vector2Int(5, Spell3Img.Location.y + Spell3Img.Size.y + 15);
            Spell4Img.FixedSize = true;
            Spell4Img.Size = new Vector2Int(48, 48);

            Spell4KeyLabel = Envir.DXManager.InitObject<DXLabel>();
            Spell4KeyLabel.Parent = Spell4Img;
            Spell4KeyLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10), FontStyle.Bold);
            Spell4KeyLabel.IsControl = false;
            Spell4KeyLabel.ForeColour = new Color(0x7f / 255f, 1.0f, 0xd4 / 255f);
            Spell4KeyLabel.AutoSize = false;
            Spell4KeyLabel.Size = new Vector2Int(48, 48);
            Spell4KeyLabel.DrawFormat = TextAnchor.MiddleCenter;
            Spell4KeyLabel.SizeChanged += (o, e) =>
            {
                Spell4KeyLabel.Location = new Vector2Int(Spell4Img.Size.x - Spell4KeyLabel.Size.x, Spell4Img.Size.y - Spell4KeyLabel.Size.y);
            };

            Spell4Name = Envir.DXManager.InitObject<DXLabel>();
            Spell4Name.Parent = Spell;
            Spell4Name.Location = new Vector2Int(Spell4Img.Location.x + 76, Spell4Img.Location.y);
            Spell4Name.Text = "技能：月魂断玉";
            Spell4Name.ForeColour = Color.white;
            Spell4Name.Font = new Font(CEnvir.font, CEnvir.FontSize(11));

            Spell4CheckBox = Envir.DXManager.InitObject<DXCheckBox>();
            Spell4CheckBox.Label.Text = "技能开关:";
            Spell4CheckBox.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(10));
            Spell4CheckBox.Label.ForeColour = Color.white;
            Spell4CheckBox.Parent = Spell;
            Spell4CheckBox.Location = new Vector2Int(Spell4Name.Location.x, Spell4Name.Location.y + 30);
            Spell4CheckBox.Checked = true;

            Spelldescribe = Envir.DXManager.InitObject<DXControl>();
            Spelldescribe.Parent = AutomaticCastingTab;
            // Starts just right of the slot box and matches its 250 height.
            Spelldescribe.Location = new Vector2Int(Spell.Size.x + 10, 31);
            Spelldescribe.Size = new Vector2Int(380, 250);
            Spelldescribe.Border = true;
            Spelldescribe.BorderColour = Color.yellow;

            var Tipload = Resources.Load("Prefabs/Tip") as GameObject;
            GameObject gameTips = UnityEngine.Object.Instantiate(Tipload);
            gameTips.transform.SetParent(Spelldescribe.transform);
            gameTips.transform.localPosition = new Vector3(2, 0, 0);
            // The prefab, its scroll view and its text area are sized explicitly. The 360x230 text
            // inside the 380x250 panel leaves a 10 pixel margin on each side.
            gameTips.GetComponent<RectTransform>().sizeDelta = new Vector2(380, 250);
            Tips = gameTips.GetComponent<Tips>();
            Tips.ScrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(380, 250);
            Tips.TipsText.GetComponent<RectTransform>().sizeDelta = new Vector2(360, 230);
            Tips.TipsText.text = "";
            #endregion

            SaveButton = Envir.DXManager.InitObject<DXButton>();
            SaveButton.Parent = this;
            // Footer buttons are placed from the bottom-right corner. Save is at (694 - 190, 421 -
            // 43) = (504, 378) and Cancel is at (594, 378).
            SaveButton.Location = new Vector2Int(Size.x - 190, Size.y - 43);
            SaveButton.Size = new Vector2Int(80, DefaultHeight);
            SaveButton.Label.Text = "应用";
            SaveButton.MouseClick += SaveSettings;

            CancelButton = Envir.DXManager.InitObject<DXButton>();
            CancelButton.Parent = this;
            CancelButton.Location = new Vector2Int(Size.x - 100, Size.y - 43);
            CancelButton.Size = new Vector2Int(80, DefaultHeight);
            CancelButton.Label.Text = "取消";
            CancelButton.MouseClick += CancelSettings;

            ExitButton = Envir.DXManager.InitObject<DXButton>();
            ExitButton.Parent = this;
            ExitButton.Location = new Vector2Int(Size.x - 280, Size.y - 43);
            ExitButton.Size = new Vector2Int(60, DefaultHeight);
            ExitButton.Label.Text = "退出";
            // Hidden at (414, 378) and wired to the same handler as Cancel.
            ExitButton.Visible = false;
            ExitButton.MouseClick += CancelSettings;
        }
        /// <summary>
        /// Only hides the window. Because OnVisibleChanged reloads every control from Envir.Config
        /// on the next show, this discards unapplied edits. Slider changes already written to
        /// config stay.
        /// </summary>
        private void CancelSettings(object o, PointerEventData e)
        {
            Visible = false;
        }

        /// <summary>
        /// Sets each slot's icon Index and name text for the user's class; other classes leave the
        /// slots unchanged. SaveSettings later matches these indexes against Info.Icon, so the
        /// slots must be relabelled before auto-combat choices are saved.
        /// </summary>
        public void UpdateImgIndex()
        {
            switch (GameScene.Game.User.Class)
            {
                case MirClass.Warrior:
                    // For Warrior, slot 1 is hidden and slots 2 to 4 move up. Slot 2 takes slot
                    // 1's place and each later slot sits 90 below the one before. For example, the
                    // images land at y = 5, 95 and 185. Every position is derived from slot 1's
                    // fixed location, so repeated calls give the same layout.
                    Spell1Img.Visible = false;
                    Spell1Name.Visible = false;
                    Spell1KeyLabel.Visible = false;
                    Spell1CheckBox.Visible = false;
                    Spell2Img.Location = Spell1Img.Location;
                    Spell2Name.Location = Spell1Name.Location;
                    // The key label's location is relative to its parent image, so copying slot
                    // 1's value keeps the same spot inside the moved image.
                    Spell2KeyLabel.Location = Spell1KeyLabel.Location;
                    Spell2CheckBox.Location = Spell1CheckBox.Location;
                    Spell3Img.Location = new Vector2Int(Spell2Img.Location.x,Spell2Img.Location.y + 90); 
                    Spell3Name.Location = new Vector2Int(Spell2Name.Location.x, Spell2Name.Location.y + 90); 
                    Spell3CheckBox.Location = new Vector2Int(Spell2CheckBox.Location.x, Spell2CheckBox.Location.y + 90);
                    Spell4Img.Location = new Vector2Int(Spell3Img.Location.x, Spell3Img.Location.y + 90);
                    Spell4Name.Location = new Vector2Int(Spell3Name.Location.x, Spell3Name.Location.y + 90);
                    Spell4CheckBox.Location = new Vector2Int(Spell3CheckBox.Location.x, Spell3CheckBox.Location.y + 90);
                    Spell2Img.Index = 50;
                    Spell2Name.Text = "技能：烈火剑法";
                    Spell3Img.Index = 68;
                    Spell3Name.Text = "技能：翔空剑法";
                    Spell4Img.Index = 66;
                    Spell4Name.Text = "技能：莲月剑法";
                    break;
                case MirClass.Wizard:
                    Spell1Img.Index = 0;
                    Spell1Name.Text = "技能：火球术";
                    Spell2Img.Index = 78; 
                    Spell2Name.Text = "技能：冰月震天";
                    Spell3Img.Index = 20; 
                    Spell3Name.Text = "技能：雷电术";
                    Spell4Img.Index = 146;
                    Spell4Name.Text = "技能：击风";
                    break;
                case MirClass.Taoist:
                    Spell1Img.Index = 10;
                    Spell1Name.Text = "技能：施毒术";
                    Spell2Img.Index = 24;
                    Spell2Name.Text = "技能：灵魂火符";
                    Spell3Img.Index = 74;
                    Spell3Name.Text = "技能：月魂凌波";
                    Spell4Img.Index = 72;
                    Spell4Name.Text = "技能：月魂断玉";
                    break;
            }
        }

        /// <summary>
        /// Copies the controls back into Envir.Config and applies the side effects. An
        /// interface-version or size change during combat returns early, and a size change that
        /// triggers a logout also returns. Both cases leave every later setting unsaved and skip
        /// PlayerPrefs.Save.
        /// </summary>
        private void SaveSettings(object o, PointerEventData e)
        {

            #region Graphics

            // A change of interface version inside a game is refused within 10 seconds of combat.
            // Otherwise it is stored and a Logout packet is queued. Outside a game it is only
            // stored.
            if (Envir.Config.InterfaceVersionSelection != InterfaceVersionCheckBox.Checked)
            {
                if (GameScene.Game != null)
                {
                    // Within 10 seconds of the last combat the change is refused unless the player
                    // is observing. For example, combat at 12:00:00 and Save at 12:00:05 fails
                    // because 5 < 10; Save at 12:00:11 goes through.
                    if (CEnvir.Now < MapObject.User.CombatTime.AddSeconds(10) && !GameScene.Game.Observer)
                    {
                        GameScene.Game.ReceiveChat("战斗中无法切换.", MessageType.Hint);
                        return;
                    }

                    Envir.Config.InterfaceVersionSelection = InterfaceVersionCheckBox.Checked;

                    CEnvir.Enqueue(new Logout());
                }
                else
                {
                    Envir.Config.InterfaceVersionSelection = InterfaceVersionCheckBox.Checked;
                }
            }

            // Runs only when the selected item holds a Vector2Int that differs from the saved
            // GameSize.
            if ((GameSizeComboBox.SelectedItem is Vector2Int) && Envir.Config.GameSize != (Vector2Int)GameSizeComboBox.SelectedItem)
            {
                // This reads InterfaceVersionSelection after the block above may already have
                // changed it. With that option on in a game, a new size is stored and a logout
                // queued; otherwise the active GameScene is resized in place.
                if (Envir.Config.InterfaceVersionSelection && GameScene.Game != null)
                {
                    if (CEnvir.Now < MapObject.User.CombatTime.AddSeconds(10) && !GameScene.Game.Observer)
                    {
                        GameScene.Game.ReceiveChat("战斗中无法切换.", MessageType.Hint);
                        return;
                    }

                    Envir.Config.GameSize = (Vector2Int)GameSizeComboBox.SelectedItem;

                    CEnvir.Enqueue(new Logout());
                    return;
                }
                else
                {
                    Envir.Config.GameSize = (Vector2Int)GameSizeComboBox.SelectedItem;

                    if (DXControl.ActiveScene is GameScene)
                    {
                        DXControl.ActiveScene.Size = Envir.Config.GameSize;
                        // Resizes the scene first and then passes its Size to SetResolution, so
                        // both use the same value.
                        Envir.DXManager.SetResolution(DXControl.ActiveScene.Size);
                    }
                }

            }
            #endregion
            #region 自动战斗
            // Spell toggles are saved only while the auto-combat tab is visible. The magic bar
            // refreshes right after the config flags change, and this block assumes GameScene.Game
            // is present.
            if (AutomaticCastingTab.Visible)
            {
                Envir.Config.Spell1 = Spell1CheckBox.Checked;
                Envir.Config.Spell2 = Spell2CheckBox.Checked;
                Envir.Config.Spell3 = Spell3CheckBox.Checked;
                Envir.Config.Spell4 = Spell4CheckBox.Checked;
                GameScene.Game.MagicBarBox.UpdateIcons();


                if (!Spell1CheckBox.Checked)
                {
                    // Finds the first MagicSpellKey entry whose magic icon equals the slot's image
                    // index. When none matches, FirstOrDefault returns a default pair whose Key is
                    // null, so nothing is removed.
                    KeyValuePair<ClientUserMagic, SpellKey> Magic = GameScene.Game.MagicSpellKey.FirstOrDefault(a => a.Key.Info.Icon == Spell1Img.Index);
                    if (Magic.Key != null && GameScene.Game.MagicSpellKey.ContainsKey(Magic.Key))
                        GameScene.Game.MagicSpellKey.Remove(Magic.Key);

                }
                else if (Spell1Magic != null && !GameScene.Game.MagicSpellKey.ContainsKey(Spell1Magic))
                    GameScene.Game.MagicSpellKey.Add(Spell1Magic, Spell1Key);

                if (!Spell2CheckBox.Checked)
                {
                    KeyValuePair<ClientUserMagic, SpellKey> Magic = GameScene.Game.MagicSpellKey.FirstOrDefault(a => a.Key.Info.Icon == Spell2Img.Index);
                    if (Magic.Key != null && GameScene.Game.MagicSpellKey.ContainsKey(Magic.Key))
                        GameScene.Game.MagicSpellKey.Remove(Magic.Key);

                }
                else if (Spell2Magic != null && !GameScene.Game.MagicSpellKey.ContainsKey(Spell2Magic))
                    GameScene.Game.MagicSpellKey.Add(Spell2Magic, Spell2Key);

                if (!Spell3CheckBox.Checked)
                {
                    KeyValuePair<ClientUserMagic, SpellKey> Magic = GameScene.Game.MagicSpellKey.FirstOrDefault(a => a.Key.Info.Icon == Spell3Img.Index);
                    if (Magic.Key != null && GameScene.Game.MagicSpellKey.ContainsKey(Magic.Key))
                        GameScene.Game.MagicSpellKey.Remove(Magic.Key);

                }
                else if (Spell3Magic != null && !GameScene.Game.MagicSpellKey.ContainsKey(Spell3Magic))
                    GameScene.Game.MagicSpellKey.Add(Spell3Magic, Spell3Key);


                if (!Spell4CheckBox.Checked)
                {
                    KeyValuePair<ClientUserMagic, SpellKey> Magic = GameScene.Game.MagicSpellKey.FirstOrDefault(a => a.Key.Info.Icon == Spell4Img.Index);
                    if (Magic.Key != null && GameScene.Game.MagicSpellKey.ContainsKey(Magic.Key))
                        GameScene.Game.MagicSpellKey.Remove(Magic.Key);

                }
                else if (Spell4Magic != null && !GameScene.Game.MagicSpellKey.ContainsKey(Spell4Magic))
                    GameScene.Game.MagicSpellKey.Add(Spell4Magic, Spell4Key);




            }
            #endregion
            // Written again whatever happened above. An earlier early return is the only way to
            // skip it.
            Envir.Config.InterfaceVersionSelection = InterfaceVersionCheckBox.Checked;

            Envir.Config.ShowItemNames = ItemNameCheckBox.Checked;
            Envir.Config.ShowMonsterNames = MonsterNameCheckBox.Checked;
            Envir.Config.ShowPlayerNames = PlayerNameCheckBox.Checked;
            Envir.Config.ShowUserHealth = UserHealthCheckBox.Checked;
            Envir.Config.ShowMonsterHealth = MonsterHealthCheckBox.Checked;
            Envir.Config.ShowDamageNumbers = DamageNumbersCheckBox.Checked;
            Envir.Config.Pickup = PickupCheckBox.Checked;
            Envir.Config.EscapeCloseAll = EscapeCloseAllCheckBox.Checked;
            Envir.Config.RightClickDeTarget = RightClickDeTargetCheckBox.Checked;
            Envir.Config.MonsterBoxVisible = MonsterBoxVisibleCheckBox.Checked;
            Envir.Config.NPCName = NPCNameCheckBox.Checked;



            // The IP text is taken as typed, and the port is cast from the number box's Value.
            Envir.Config.UseNetworkConfig = UseNetworkConfigCheckBox.Checked;
            Envir.Config.IPAddress = IPAddressTextBox.TextBox.GetComponent<InputField>().text;
            Envir.Config.Port = (int)PortBox.Value;

            #region Colours

            // Set when any of the thirteen colours differ from config. Only then are the chat tabs
            // recoloured, so an apply with no colour change does not refresh them.
            bool updated = false;
            if (Envir.Config.LocalTextColour != LocalColourBox.BackColour)
            {
                Envir.Config.LocalTextColour = LocalColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.GMWhisperInTextColour != GMWhisperInColourBox.BackColour)
            {
                Envir.Config.GMWhisperInTextColour = GMWhisperInColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.WhisperInTextColour != WhisperInColourBox.BackColour)
            {
                Envir.Config.WhisperInTextColour = WhisperInColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.WhisperOutTextColour != WhisperOutColourBox.BackColour)
            {
                Envir.Config.WhisperOutTextColour = WhisperOutColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.GroupTextColour != GroupColourBox.BackColour)
            {
                Envir.Config.GroupTextColour = GroupColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.GuildTextColour != GuildColourBox.BackColour)
            {
                Envir.Config.GuildTextColour = GuildColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.ShoutTextColour != ShoutColourBox.BackColour)
            {
                Envir.Config.ShoutTextColour = ShoutColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.GlobalTextColour != GlobalColourBox.BackColour)
            {
                Envir.Config.GlobalTextColour = GlobalColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.ObserverTextColour != ObserverColourBox.BackColour)
            {
                Envir.Config.ObserverTextColour = ObserverColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.HintTextColour != HintColourBox.BackColour)
            {
                Envir.Config.HintTextColour = HintColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.SystemTextColour != SystemColourBox.BackColour)
            {
                Envir.Config.SystemTextColour = SystemColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.GainsTextColour != GainsColourBox.BackColour)
            {
                Envir.Config.GainsTextColour = GainsColourBox.BackColour;
                updated = true;
            }

            if (Envir.Config.AnnouncementTextColour != AnnouncementColourBox.BackColour)
            {
                Envir.Config.AnnouncementTextColour = AnnouncementColourBox.BackColour;
                updated = true;
            }

            if (updated && GameScene.Game != null)
            {
                foreach (ChatTab tab in ChatTab.Tabs)
                    tab.UpdateColours();
            }
            #endregion
            #region 刷新地图
            // In a game, each NPC is pushed to both the big and mini maps on every apply, so
            // NPC-related display changes show up at once.
            if (GameScene.Game != null)
            {
                foreach (NPCInfo info in Globals.NPCInfoList)
                {
                    GameScene.Game.BigMapBox.Updates(info);
                    GameScene.Game.MiniMapBox.Updates(info);
                }
            }
            #endregion

            // Writes pending PlayerPrefs changes to disk. The early returns above skip it.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Escape hides the window the same way Cancel does, after base handling.
        /// </summary>
        public override void OnKeyDown(KeyCode e)
        {
            base.OnKeyDown(e);

            if (e == KeyCode.Escape)
                Visible = false;
        }

        /// <summary>
        /// Clears EscapeCloseAllCheckBox only when all nine linked toggles are checked at once. If
        /// any of them is unchecked, the box is left as it is.
        /// </summary>
        public void CloseAll()
        {
            if (ItemNameCheckBox.Checked &&
            MonsterNameCheckBox.Checked &&
            PlayerNameCheckBox.Checked &&
            UserHealthCheckBox.Checked &&
            MonsterHealthCheckBox.Checked &&
            DamageNumbersCheckBox.Checked &&
            PickupCheckBox.Checked && 
            MonsterBoxVisibleCheckBox.Checked &&
            NPCNameCheckBox.Checked
            )
            { 
            EscapeCloseAllCheckBox.Checked = false;
            }
}
        #region IDisposable

        /// <summary>
        /// Base disposal runs first. Managed teardown continues only when disposing is true. Each
        /// child is disposed unless already disposed and its field is then nulled, so a second call
        /// finds nulls and does nothing more.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposing) return;

            // Clears the static reference only if it still points to this window.
            if (ActiveConfig == this)
                ActiveConfig = null;

            if (TabControl != null)
            {
                if (!TabControl.IsDisposed)
                    TabControl.Dispose();

                TabControl = null;
            }

            #region Graphics

            if (GraphicsTab != null)
            {
                if (!GraphicsTab.IsDisposed)
                    GraphicsTab.Dispose();

                GraphicsTab = null;
            }

            if (FullScreenCheckBox != null)
            {
                if (!FullScreenCheckBox.IsDisposed)
                    FullScreenCheckBox.Dispose();

                FullScreenCheckBox = null;
            }

            if (InterfaceVersionCheckBox != null)
            {
                if (!InterfaceVersionCheckBox.IsDisposed)
                    InterfaceVersionCheckBox.Dispose();

                InterfaceVersionCheckBox = null;
            }

            if (GameSizeComboBox != null)
            {
                if (!GameSizeComboBox.IsDisposed)
                    GameSizeComboBox.Dispose();

                GameSizeComboBox = null;
            }

            #endregion
            #region Sound

            if (SoundTab != null)
            {
                if (!SoundTab.IsDisposed)
                    SoundTab.Dispose();

                SoundTab = null;
            }
            #endregion
            #region Game

            if (GameTab != null)
            {
                if (!GameTab.IsDisposed)
                    GameTab.Dispose();

                GameTab = null;
            }

            if (ItemNameCheckBox != null)
            {
                if (!ItemNameCheckBox.IsDisposed)
                    ItemNameCheckBox.Dispose();

                ItemNameCheckBox = null;
            }

            if (MonsterNameCheckBox != null)
            {
                if (!MonsterNameCheckBox.IsDisposed)
                    MonsterNameCheckBox.Dispose();

                MonsterNameCheckBox = null;
            }

            if (PlayerNameCheckBox != null)
            {
                if (!PlayerNameCheckBox.IsDisposed)
                    PlayerNameCheckBox.Dispose();

                PlayerNameCheckBox = null;
            }

            if (UserHealthCheckBox != null)
            {
                if (!UserHealthCheckBox.IsDisposed)
                    UserHealthCheckBox.Dispose();

                UserHealthCheckBox = null;
            }

            if (MonsterHealthCheckBox != null)
            {
                if (!MonsterHealthCheckBox.IsDisposed)
                    MonsterHealthCheckBox.Dispose();

                MonsterHealthCheckBox = null;
            }

            if (DamageNumbersCheckBox != null)
            {
                if (!DamageNumbersCheckBox.IsDisposed)
                    DamageNumbersCheckBox.Dispose();

                DamageNumbersCheckBox = null;
            }


            if (EscapeCloseAllCheckBox != null)
            {
                if (!EscapeCloseAllCheckBox.IsDisposed)
                    EscapeCloseAllCheckBox.Dispose();

                EscapeCloseAllCheckBox = null;
            }

            if (PickupCheckBox != null)
            {
                if (!PickupCheckBox.IsDisposed)
                    PickupCheckBox.Dispose();

                PickupCheckBox = null;
            }

            if (RightClickDeTargetCheckBox != null)
            {
                if (!RightClickDeTargetCheckBox.IsDisposed)
                    RightClickDeTargetCheckBox.Dispose();

                RightClickDeTargetCheckBox = null;
            }

            if (MonsterBoxVisibleCheckBox != null)
            {
                if (!MonsterBoxVisibleCheckBox.IsDisposed)
                    MonsterBoxVisibleCheckBox.Dispose();

                MonsterBoxVisibleCheckBox = null;
            }

            #endregion

            #region Network

            if (NetworkTab != null)
            {
                if (!NetworkTab.IsDisposed)
                    NetworkTab.Dispose();

                NetworkTab = null;
            }

            if (UseNetworkConfigCheckBox != null)
            {
                if (!UseNetworkConfigCheckBox.IsDisposed)
                    UseNetworkConfigCheckBox.Dispose();

                UseNetworkConfigCheckBox = null;
            }

            if (IPAddressTextBox != null)
            {
                if (!IPAddressTextBox.IsDisposed)
                    IPAddressTextBox.Dispose();

                IPAddressTextBox = null;
            }

            if (PortBox != null)
            {
                if (!PortBox.IsDisposed)
                    PortBox.Dispose();

                PortBox = null;
            }

            #endregion

            #region Colours

            if (ColourTab != null)
            {
                if (!ColourTab.IsDisposed)
                    ColourTab.Dispose();

                ColourTab = null;
            }

            if (LocalColourBox != null)
            {
                if (!LocalColourBox.IsDisposed)
                    LocalColourBox.Dispose();

                LocalColourBox = null;
            }

            if (GMWhisperInColourBox != null)
            {
                if (!GMWhisperInColourBox.IsDisposed)
                    GMWhisperInColourBox.Dispose();

                GMWhisperInColourBox = null;
            }

            if (WhisperInColourBox != null)
            {
                if (!WhisperInColourBox.IsDisposed)
                    WhisperInColourBox.Dispose();

                WhisperInColourBox = null;
            }

            if (WhisperOutColourBox != null)
            {
                if (!WhisperOutColourBox.IsDisposed)
                    WhisperOutColourBox.Dispose();

                WhisperOutColourBox = null;
            }

            if (GroupColourBox != null)
            {
                if (!GroupColourBox.IsDisposed)
                    GroupColourBox.Dispose();

                GroupColourBox = null;
            }

            if (GuildColourBox != null)
            {
                if (!GuildColourBox.IsDisposed)
                    GuildColourBox.Dispose();

                GuildColourBox = null;
            }

            if (ShoutColourBox != null)
            {
                if (!ShoutColourBox.IsDisposed)
                    ShoutColourBox.Dispose();

                ShoutColourBox = null;
            }

            if (GlobalColourBox != null)
            {
                if (!GlobalColourBox.IsDisposed)
                    GlobalColourBox.Dispose();

                GlobalColourBox = null;
            }

            if (ObserverColourBox != null)
            {
                if (!ObserverColourBox.IsDisposed)
                    ObserverColourBox.Dispose();

                ObserverColourBox = null;
            }

            if (HintColourBox != null)
            {
                if (!HintColourBox.IsDisposed)
                    HintColourBox.Dispose();

                HintColourBox = null;
            }

            if (SystemColourBox != null)
            {
                if (!SystemColourBox.IsDisposed)
                    SystemColourBox.Dispose();

                SystemColourBox = null;
            }

            if (GainsColourBox != null)
            {
                if (!GainsColourBox.IsDisposed)
                    GainsColourBox.Dispose();

                GainsColourBox = null;
            }
            #endregion

            #region Automatic Casting

            if (AutomaticCastingTab != null)
            {
                if (!AutomaticCastingTab.IsDisposed)
                    AutomaticCastingTab.Dispose();

                AutomaticCastingTab = null;
            }

            if (Spell != null)
            {
                if (!Spell.IsDisposed)
                    Spell.Dispose();

                Spell = null;
            }

            if (Spell1Img != null)
            {
                if (!Spell1Img.IsDisposed)
                    Spell1Img.Dispose();

                Spell1Img = null;
            }

            if (Spell2Img != null)
            {
                if (!Spell2Img.IsDisposed)
                    Spell2Img.Dispose();

                Spell2Img = null;
            }

            if (Spell3Img != null)
            {
                if (!Spell3Img.IsDisposed)
                    Spell3Img.Dispose();

                Spell3Img = null;
            }

            if (Spell4Img != null)
            {
                if (!Spell4Img.IsDisposed)
                    Spell4Img.Dispose();

                Spell4Img = null;
            }

            if (Spell1Name != null)
            {
                if (!Spell1Name.IsDisposed)
                    Spell1Name.Dispose();

                Spell1Name = null;
            }

            if (Spell2Name != null)
            {
                if (!Spell2Name.IsDisposed)
                    Spell2Name.Dispose();

                Spell2Name = null;
            }

            if (Spell3Name != null)
            {
                if (!Spell3Name.IsDisposed)
                    Spell3Name.Dispose();

                Spell3Name = null;
            }

            if (Spell4Name != null)
            {
                if (!Spell4Name.IsDisposed)
                    Spell4Name.Dispose();

                Spell4Name = null;
            }

            if (Spell1CheckBox != null)
            {
                if (!Spell1CheckBox.IsDisposed)
                    Spell1CheckBox.Dispose();

                Spell1CheckBox = null;
            }

            if (Spell2CheckBox != null)
            {
                if (!Spell2CheckBox.IsDisposed)
                    Spell2CheckBox.Dispose();

                Spell2CheckBox = null;
            }

            if (Spell3CheckBox != null)
            {
                if (!Spell3CheckBox.IsDisposed)
                    Spell3CheckBox.Dispose();

                Spell3CheckBox = null;
            }

            if (Spell4CheckBox != null)
            {
                if (!Spell4CheckBox.IsDisposed)
                    Spell4CheckBox.Dispose();

                Spell4CheckBox = null;
            }
            if (Spell1KeyLabel != null)
            {
                if (!Spell1KeyLabel.IsDisposed)
                    Spell1KeyLabel.Dispose();

                Spell1KeyLabel = null;
            }

            if (Spell2KeyLabel != null)
            {
                if (!Spell2KeyLabel.IsDisposed)
                    Spell2KeyLabel.Dispose();

                Spell2KeyLabel = null;
            }

            if (Spell3KeyLabel != null)
            {
                if (!Spell3KeyLabel.IsDisposed)
                    Spell3KeyLabel.Dispose();

                Spell3KeyLabel = null;
            }

            if (Spell4KeyLabel != null)
            {
                if (!Spell4KeyLabel.IsDisposed)
                    Spell4KeyLabel.Dispose();

                Spell4KeyLabel = null;
            }

            if (Spelldescribe != null)
            {
                if (!Spelldescribe.IsDisposed)
                    Spelldescribe.Dispose();

                Spelldescribe = null;
            }

            // Tips belongs to a plain Unity prefab instance rather than a DX control, so its
            // GameObject is removed with UnityEngine.Object.Destroy.
            if (Tips != null)
            {
                UnityEngine.Object.Destroy(Tips.gameObject);
            }


            #endregion
            #region Buttons

            // Footer buttons are disposed last, using the same dispose-then-null pattern.
            if (SaveButton != null)
            {
                if (!SaveButton.IsDisposed)
                    SaveButton.Dispose();

                SaveButton = null;
            }

            if (CancelButton != null)
            {
                if (!CancelButton.IsDisposed)
                    CancelButton.Dispose();

                CancelButton = null;
            }

            if (ExitButton != null)
            {
                if (!ExitButton.IsDisposed)
                    ExitButton.Dispose();

                ExitButton = null;
            }
            #endregion
        }
        #endregion
    }
}
