/*
 * Shows friends, pending requests and blocked players on three tabs whose clicks send
 * C.UpdateFriend with Type 1, 2 or 3. UpdateFriends, UpdateApplyFriends and UpdateBlock dispose a
 * tab's old header and rows, add a new header, stack one 40-unit row per Friends entry in a masked
 * container and size that tab's scroll bar, whose ValueChanged calls UpdateLocations with the same
 * number. Clicking a row moves the Selected highlight; on the friends tab it also opens a floating
 * panel whose buttons act on FriendSelectedRow.Rank. Nested row classes become title rows when
 * Header is set and fill or hide themselves when Rank is set.
 */
using Client.Controls;
using Client.Envir;
using Client.Models;
using Client.Scenes;
using Client.UserModels;

using Library;
using Library.SystemModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Object = UnityEngine.Object;
using Color = UnityEngine.Color;
using Image = UnityEngine.UI.Image;
using Font = Client.Controls.Font;
using C = Library.Network.ClientPackets;

/// <summary>
/// A DXWindow subclass; the three overrides below hand the base class fixed values:
/// WindowType.None, CustomSize false and AutomaticVisiblity true.
/// </summary>
public class FriendsDialog : DXWindow
    {
        #region Properties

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
            get { return true; }
        }

        #region ApplyFriendSelectedRow

        /// <summary>
        /// Selected row of the requests tab. Assigning the row already held does nothing; any other
        /// value, null included, goes through OnApplyFriendSelectedRowChanged so the highlight
        /// moves.
        /// </summary>
        public ApplyFriendsRow ApplyFriendSelectedRow
        {
            get => _ApplyFriendSelectedRow;
            set
            {
                if (_ApplyFriendSelectedRow == value) return;

                ApplyFriendsRow oldValue = _ApplyFriendSelectedRow;
                _ApplyFriendSelectedRow = value;

                OnApplyFriendSelectedRowChanged(oldValue, value);
            }
        }
        /// <summary>
        /// Stays null until a requests row is clicked; UpdateApplyFriends disposes and rebuilds the
        /// rows but does not reset this field.
        /// </summary>
        private ApplyFriendsRow _ApplyFriendSelectedRow;
        public event EventHandler<EventArgs> ApplyFriendSelectedRowChanged;
        /// <summary>
        /// Clears Selected on the old row and sets it on the new one, each only when non-null, then
        /// raises ApplyFriendSelectedRowChanged. It does not compare the two rows itself; the
        /// property setter does that.
        /// </summary>
        public void OnApplyFriendSelectedRowChanged(ApplyFriendsRow oValue, ApplyFriendsRow nValue)
        {
            // Old is null on the first selection, so there is nothing to un-highlight.
            if (oValue != null)
                oValue.Selected = false;

            if (nValue != null)
                nValue.Selected = true;

            ApplyFriendSelectedRowChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region FriendSelectedRow

        /// <summary>
        /// Acts as a toggle as well as a selector. Example: click row A and the panel opens; click
        /// A again while the panel is shown and it only hides, with A still Selected; click A a
        /// third time and the panel opens again and OnFriendSelectedRowChanged runs with A as both
        /// old and new, which re-highlights A and moves the panel to the new mouse position.
        /// </summary>
        public FriendsRow FriendSelectedRow
        {
            get => _FriendSelectedRow;
            set
            {
                // Same row and panel already shown: hide the panel and stop, leaving the stored
                // row and its highlight untouched.
                if (_FriendSelectedRow == value && isShowFriendImageControl)
                {
                    isShowFriendImageControl = false;
                    FriendImageControl.Visible = false;
                    return;
                }

                // Every other assignment first turns the panel on; when a previous row existed,
                // OnFriendSelectedRowChanged hides it again in its old-row branch and shows it
                // again only if the new value is non-null.
                isShowFriendImageControl = true;
                FriendImageControl.Visible = true;

                // The field is stored before the change handler runs, because that handler reads
                // FriendSelectedRow rather than its nValue argument.
                FriendsRow oldValue = _FriendSelectedRow;
                _FriendSelectedRow = value;

                OnFriendSelectedRowChanged(oldValue, value);
            }
        }
        /// <summary>
        /// Null until a friend row is clicked; the delete and block confirmations set the property
        /// back to null after sending their packets.
        /// </summary>
        private FriendsRow _FriendSelectedRow;
        public event EventHandler<EventArgs> FriendSelectedRowChanged;
        /// <summary>
        /// Deselects the old row and hides the panel, then, for a non-null new row, highlights it,
        /// fills NameLabel and places the panel near the mouse before raising
        /// FriendSelectedRowChanged.
        /// </summary>
        public void OnFriendSelectedRowChanged(FriendsRow oValue, FriendsRow nValue)
        {
            // Hiding here and re-showing in the next branch means a move from one row to another
            // ends with the panel visible at the new place, while a move to null ends with it
            // hidden.
            if (oValue != null)
            {
                oValue.Selected = false;
                isShowFriendImageControl = false;
                FriendImageControl.Visible = false;
            }

            if (nValue != null)
            {
                isShowFriendImageControl = true;
                nValue.Selected = true;
                FriendImageControl.Visible = true;

                // x is the mouse position relative to the dialog. If the mouse is within one panel
                // width of the right edge of the game area it is clamped; with GameSize.x 1280,
                // panel width 296 and dialog Location.x 300, a mouse x of 1100 exceeds 984, so x
                // becomes 984 - 300 = 684, while a mouse x of 500 gives 200.
                int x = CEnvir.MouseLocation.x - Location.x;
                if (CEnvir.MouseLocation.x > Config.GameSize.x - FriendImageControl.Size.x)
                    x = Config.GameSize.x - FriendImageControl.Size.x - Location.x;

                // Reads the property, which already holds nValue because the setter stored it
                // first.
                NameLabel.Text = FriendSelectedRow.Rank.FriendName;
                // The panel sits 100 left of x; its y is GameSize.y minus the mouse y, less 120,
                // the panel height set in Awake. Example: GameSize.y 720 and mouse y 400 give y
                // 200.
                FriendImageControl.Location = new Vector2Int(x - 100, Config.GameSize.y - CEnvir.MouseLocation.y - 120);
            }

            FriendSelectedRowChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region BlockFriendSelectedRow

        /// <summary>
        /// Selected row of the block-list tab; same rule as ApplyFriendSelectedRow: equal values
        /// are ignored, others move the highlight through OnBlockFriendSelectedRowChanged.
        /// </summary>
        public BlockFriendsRow BlockFriendSelectedRow
        {
            get => _BlockFriendSelectedRow;
            set
            {
                if (_BlockFriendSelectedRow == value) return;

                BlockFriendsRow oldValue = _BlockFriendSelectedRow;
                _BlockFriendSelectedRow = value;

                OnBlockFriendSelectedRowChanged(oldValue, value);
            }
        }
        /// <summary>
        /// Like the other selections, UpdateBlock does not reset this when it rebuilds the rows.
        /// </summary>
        private BlockFriendsRow _BlockFriendSelectedRow;
        public event EventHandler<EventArgs> BlockFriendSelectedRowChanged;
        /// <summary>
        /// Un-highlights the old block row, highlights the new one, each only if non-null, then
        /// raises BlockFriendSelectedRowChanged.
        /// </summary>
        public void OnBlockFriendSelectedRowChanged(BlockFriendsRow oValue, BlockFriendsRow nValue)
        {
            if (oValue != null)
                oValue.Selected = false;

            if (nValue != null)
                nValue.Selected = true;

            BlockFriendSelectedRowChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #endregion

        //状态选项框
        public DXControl FriendsControl;
        /// <summary>
        /// Holds the three tabs below; each tab's TabButton click handler in Awake asks for its
        /// list with C.UpdateFriend.
        /// </summary>
        public DXTabControl FriendTabControl;
        /// <summary>
        /// Tab numbers used throughout: FriendsTab is 1, ApplyFriendsTab is 2 and BlockTab is 3,
        /// both in the UpdateFriend Type sent on click and in the argument to UpdateLocations.
        /// </summary>
        public DXTab FriendsTab, ApplyFriendsTab, BlockTab;
        /// <summary>
        /// One bar per tab; each bar's ValueChanged calls UpdateLocations with its tab number, and
        /// its MaxValue is set by that tab's update method.
        /// </summary>
        public DXVScrollBar FriendsScrollBar, ApplyFriendsScrollBar, BlockScrollBar;
        /// <summary>
        /// Floating action panel for the selected friend. It is a child of the dialog itself rather
        /// than of a tab, starts hidden, and is shown, hidden and moved by the FriendSelectedRow
        /// setter, OnFriendSelectedRowChanged and the chat button.
        /// </summary>
        public DXImageControl FriendImageControl;
        /// <summary>
        /// Row container for the requests tab; UpdateApplyFriends parents rows here, and a
        /// RectMask2D on it clips them to 660x400.
        /// </summary>
        public DXControl AppFriendControl;
        /// <summary>
        /// Row containers for the friends and block-list tabs, set up the same way as
        /// AppFriendControl.
        /// </summary>
        public DXControl FriendControl, BlockFriendControl;

        /// <summary>
        /// Pooled objects taken from PoolManager.Instance.MaskObj; each sits under its tab 40 units
        /// down and holds that tab's row container in its transform.
        /// </summary>
        public Transform ApplyFriendMask;
        public Transform FriendMask;
        public Transform BlockFriendMask;

        /// <summary>
        /// The five action buttons all live on FriendImageControl, so they are only reachable while
        /// a friend is selected and the panel is open.
        /// </summary>
        public DXButton ChatButton, SeeButton, DeleteFriendButton, TeamButton, BlockButton;
        /// <summary>
        /// Shows the selected friend's name on the panel; the delete and block confirmation
        /// messages also build their text from it.
        /// </summary>
        public DXLabel NameLabel;

        /// <summary>
        /// Mirrors FriendImageControl.Visible so the FriendSelectedRow setter can tell a repeat
        /// click on the open row, which closes the panel, from a new selection.
        /// </summary>
        private bool isShowFriendImageControl;

        /// <summary>
        /// Builds the whole control tree once. Order matters: later sizes and positions read
        /// earlier ones, such as the scroll bars using FriendsControl.Size.y and the button chain
        /// using ChatButton, and FriendImageControl must exist before any row click reaches the
        /// FriendSelectedRow setter.
        /// </summary>
        protected override void Awake()
        {
            // Runs DXWindow's setup before any child is added; TitleLabel is used right after.
            base.Awake();

            TitleLabel.Text = "好友";
            name = "FriendsDialog";

            Size = new Vector2Int(700, 510);

            // Inner area of 680x450 at (10, 40) that holds the tab control.
            FriendsControl = DXManager.InitObject<DXControl>();
            FriendsControl.Parent = this;
            FriendsControl.Size = new Vector2Int(680, 450);
            FriendsControl.Location = new Vector2Int(10, 40);
            FriendsControl.name = "FriendsControl";

            FriendTabControl = DXManager.InitObject<DXTabControl>();
            FriendTabControl.Parent = FriendsControl;
            FriendTabControl.Size = new Vector2Int(700, DXControl.TabHeight);
            FriendTabControl.Location = Vector2Int.zero;
            FriendTabControl.name = "FriendTabControl";

            FriendsTab = DXManager.InitObject<DXTab>();
            FriendsTab.Parent = FriendTabControl;
            FriendsTab.TabButton.Label.Text = "好友";
            FriendsTab.TabButton.Size = new Vector2Int(80, DXControl.TabHeight);
            FriendsTab.TabButton.Location = new Vector2Int(0, 0);
            // Asks for the friend list with C.UpdateFriend Type 1; the requests and block-list
            // tabs send 2 and 3 the same way.
            FriendsTab.TabButton.MouseClick += (o, e) =>
            {
                CEnvir.Enqueue(new C.UpdateFriend { Type = 1 });
            };

            ApplyFriendsTab = DXManager.InitObject<DXTab>();
            ApplyFriendsTab.Parent = FriendTabControl;
            ApplyFriendsTab.TabButton.Label.Text = "申请";
            ApplyFriendsTab.TabButton.Size = new Vector2Int(80, DXControl.TabHeight);
            ApplyFriendsTab.TabButton.Location = new Vector2Int(FriendsTab.Location.x + 20, 0);
            ApplyFriendsTab.TabButton.MouseClick += (o, e) =>
            {
                CEnvir.Enqueue(new C.UpdateFriend { Type = 2 });
                // Opening the requests tab also hides ApplyFriedsImg on GameScene.Game.BullionBox;
                // nothing in this class shows it again.
                GameScene.Game.BullionBox.ApplyFriedsImg.Visible = false;
            };
                  
            BlockTab = DXManager.InitObject<DXTab>();
            BlockTab.Parent = FriendTabControl;
            BlockTab.TabButton.Label.Text = "黑名单";
            BlockTab.TabButton.Size = new Vector2Int(80, DXControl.TabHeight);
            BlockTab.TabButton.Location = new Vector2Int(ApplyFriendsTab.Location.x + 20, 0);
            BlockTab.TabButton.MouseClick += (o, e) =>
            {
                CEnvir.Enqueue(new C.UpdateFriend { Type = 3 });
                // Also resizes FriendsControl to 450 wide and to FriendTabControl's height; no
                // handler in this class restores the 680x450 size set above.
                FriendsControl.Size = new Vector2Int(450, FriendTabControl.Size.y);
            };
          

            #region 好友框
            // Takes a pooled mask, puts it under the tab at local y -40, the header row's height,
            // and sizes it 660x400 to match the container below; the other two tabs repeat this
            // recipe.
            FriendMask = PoolManager.Instance.Get(PoolManager.Instance.MaskObj).transform;
            FriendMask.transform.SetParent(FriendsTab.transform);
            FriendMask.transform.localPosition = new Vector3(0, -40);
            FriendMask.GetComponent<RectTransform>().sizeDelta = new Vector2(660, 400);

            FriendControl = DXManager.InitObject<DXControl>();
            // The DX Parent is the tab, while the next line moves the Unity transform under the
            // mask, so the container belongs to the tab but sits inside the mask in the scene
            // graph.
            FriendControl.Parent = FriendsTab;
            FriendControl.transform.SetParent(FriendMask);
            FriendControl.Size = new Vector2Int(660, 400);
            FriendControl.Location = new Vector2Int(0, 0);
            FriendControl.Border = false;
            FriendControl.BorderColour = new Color(99 / 255F, 83 / 255F, 50 / 255F);
            FriendControl.Visible = true;

            // Unity's RectMask2D clips child UI graphics to this 660x400 rect, so rows shifted by
            // UpdateLocations outside it are not drawn.
            FriendControl.gameObject.AddComponent<RectMask2D>();

            FriendsScrollBar = DXManager.InitObject<DXVScrollBar>();
            FriendsScrollBar.Parent = FriendsTab;
            // Height is 450 - 70 = 380, placed at x 665 just right of the 660-wide container.
            FriendsScrollBar.Size = new Vector2Int(14, FriendsControl.Size.y - 70);
            FriendsScrollBar.Location = new Vector2Int(665, 50);
            // Change is 20, half of the 40-unit row spacing used by the update methods.
            FriendsScrollBar.Change = 20;
            // Scrolling only repositions rows; no rows are created or destroyed here.
            FriendsScrollBar.ValueChanged += (o, e) => UpdateLocations(1);
            #endregion

            #region 验证框
            ApplyFriendMask = PoolManager.Instance.Get(PoolManager.Instance.MaskObj).transform;
            ApplyFriendMask.transform.SetParent(ApplyFriendsTab.transform);
            ApplyFriendMask.transform.localPosition = new Vector3(0, -40);
            ApplyFriendMask.GetComponent<RectTransform>().sizeDelta = new Vector2(660, 400);

            // Same layout as the friends container; UpdateApplyFriends adds its rows here.
            AppFriendControl = DXManager.InitObject<DXControl>();
            AppFriendControl.Parent = ApplyFriendsTab;
            AppFriendControl.transform.SetParent(ApplyFriendMask);
            AppFriendControl.Size = new Vector2Int(660, 400);
            AppFriendControl.Location = new Vector2Int(0, 0);
            AppFriendControl.Border = false;
            AppFriendControl.BorderColour = new Color(99 / 255F, 83 / 255F, 50 / 255F);
            AppFriendControl.Visible = true;

            AppFriendControl.gameObject.AddComponent<RectMask2D>();

            // Same size and place as FriendsScrollBar; only one tab's bar is seen at a time.
            ApplyFriendsScrollBar = DXManager.InitObject<DXVScrollBar>();
            ApplyFriendsScrollBar.Parent = ApplyFriendsTab;
            ApplyFriendsScrollBar.Size = new Vector2Int(14, FriendsControl.Size.y - 70);
            ApplyFriendsScrollBar.Location = new Vector2Int(665, 50);
            ApplyFriendsScrollBar.Change = 20;
            // Tab number 2 makes UpdateLocations move ApplyFriendsRows.
            ApplyFriendsScrollBar.ValueChanged += (o, e) => UpdateLocations(2);
            #endregion

            #region 黑名单框
            BlockFriendMask = PoolManager.Instance.Get(PoolManager.Instance.MaskObj).transform;
            BlockFriendMask.transform.SetParent(BlockTab.transform);
            BlockFriendMask.transform.localPosition = new Vector3(0, -40);
            BlockFriendMask.GetComponent<RectTransform>().sizeDelta = new Vector2(660, 400);

            // Same layout again; UpdateBlock adds its rows here.
            BlockFriendControl = DXManager.InitObject<DXControl>();
            BlockFriendControl.Parent = BlockTab;
            BlockFriendControl.transform.SetParent(BlockFriendMask);
            BlockFriendControl.Size = new Vector2Int(660, 400);
            BlockFriendControl.Location = new Vector2Int(0, 0);
            BlockFriendControl.Border = false;
            BlockFriendControl.BorderColour = new Color(99 / 255F, 83 / 255F, 50 / 255F);
            BlockFriendControl.Visible = true;

            BlockFriendControl.gameObject.AddComponent<RectMask2D>();

            BlockScrollBar = DXManager.InitObject<DXVScrollBar>();
            BlockScrollBar.Parent = BlockTab;
            BlockScrollBar.Size = new Vector2Int(14, FriendsControl.Size.y - 70);
            BlockScrollBar.Location = new Vector2Int(665, 50);
            BlockScrollBar.Change = 20;
            // Tab number 3 makes UpdateLocations move BlockFriendsRows.
            BlockScrollBar.ValueChanged += (o, e) => UpdateLocations(3);
            #endregion

            //状态栏
            FriendImageControl = DXManager.InitObject<DXImageControl>();
            // Parented to the dialog, not a tab, so it draws over whichever tab is open; its
            // Location is set in OnFriendSelectedRowChanged in dialog coordinates.
            FriendImageControl.Parent = this;
            FriendImageControl.LibraryFile = LibraryFile.Interface;
            FriendImageControl.Index = 663;
            FriendImageControl.Visible = false;
            // 296x120; OnFriendSelectedRowChanged uses these numbers to keep the panel inside the
            // game area.
            FriendImageControl.Size = new Vector2Int(296, 120);

            NameLabel = DXManager.InitObject<DXLabel>();
            NameLabel.Parent = FriendImageControl;
            NameLabel.Location = new Vector2Int((FriendImageControl.Size.x - NameLabel.Size.x) / 2 - 20, 15);
            NameLabel.Size = new Vector2Int(56, 14);
            NameLabel.ForeColour = Color.white;
            NameLabel.DrawFormat = TextAnchor.MiddleCenter;
            NameLabel.IsControl = false;
            NameLabel.Outline = false;
            // Text is filled in OnFriendSelectedRowChanged from the selected row's
            // Rank.FriendName.
            NameLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(12f), FontStyle.Normal);


            //私聊
            ChatButton = DXManager.InitObject<DXButton>();
            ChatButton.Parent = FriendImageControl;
            ChatButton.Label.Text = "私聊";
            // Buttons chain right from here with a 5-unit gap: ChatButton at x 20, SeeButton at
            // 105 and DeleteFriendButton at 190; TeamButton and BlockButton form a second line
            // under them.
            ChatButton.Location = new Vector2Int(20, 45);
            ChatButton.ButtonType = ButtonType.Default;
            ChatButton.Size = new Vector2Int(80, DXControl.SmallButtonHeight);
            // Offline friends get a system chat line and nothing else; otherwise both the dialog
            // and the panel are hidden before the private message starts, so the chat box is not
            // covered.
            ChatButton.MouseClick += (o, e) =>
             {
                 if (!FriendSelectedRow.Rank.IsOnLine)
                 {
                     GameScene.Game.ReceiveChat("好友不在线", MessageType.System);
                     return;
                 }
                 Visible = false;
                 FriendImageControl.Visible = false;
                 GameScene.Game.ChatTextBox.StartPM(FriendSelectedRow.Rank.FriendName);
             };

            //查看信息
            SeeButton = DXManager.InitObject<DXButton>();
            SeeButton.Parent = FriendImageControl;
            SeeButton.Label.Text = "查看信息";
            SeeButton.Location = new Vector2Int(ChatButton.Location.x + ChatButton.Size.x + 5, ChatButton.Location.y);
            SeeButton.ButtonType = ButtonType.Default;
            SeeButton.Size = new Vector2Int(80, DXControl.SmallButtonHeight);
            SeeButton.MouseClick += (o, e) =>
             {
                 if (!FriendSelectedRow.Rank.IsOnLine)
                 {
                     GameScene.Game.ReceiveChat("好友不在线", MessageType.System);
                     return;
                 }
                 // Looks the friend up by name among GameScene.Game.MapControl.Objects, so
                 // inspection only works when a matching PlayerObject is among those objects; if
                 // none matches, or the match is another object type, the as-cast gives null and
                 // the click does nothing.
                 PlayerObject data = GameScene.Game.MapControl.Objects.FirstOrDefault(x => x.Name == FriendSelectedRow.Rank.FriendName) as PlayerObject;
                 if (data == null) return;
                 // Sends the map object's ObjectID, cast to int, as the Inspect index.
                 CEnvir.Enqueue(new C.Inspect { Index = (int)data.ObjectID });
             };

            //删除
            DeleteFriendButton = DXManager.InitObject<DXButton>();
            DeleteFriendButton.Parent = FriendImageControl;
            DeleteFriendButton.Label.Text = "删除好友";
            DeleteFriendButton.Location = new Vector2Int(SeeButton.Location.x + SeeButton.Size.x + 5, SeeButton.Location.y);
            DeleteFriendButton.ButtonType = ButtonType.Default;
            DeleteFriendButton.Size = new Vector2Int(80, DXControl.SmallButtonHeight);
            DeleteFriendButton.MouseClick += (o, e) =>
            {
                // The message box text uses NameLabel.Text, but the packet sent on Yes reads
                // FriendSelectedRow when Yes is clicked, not when the box opened.
                DXMessageBox ComboAttribute = DXManager.InitObject<DXMessageBox>();
                ComboAttribute.message = "确定删除" + NameLabel.Text + "吗?";
                ComboAttribute.caption = "删除好友";
                ComboAttribute.buttons = DXMessageBoxButtons.YesNo;
                ComboAttribute.YesButton.MouseClick += (b, c) => 
                { 
                    // After sending, FriendSelectedRow is set to null: the setter sees a different
                    // value, then OnFriendSelectedRowChanged un-highlights the old row and hides
                    // the panel. The row itself stays in the list until UpdateFriends runs again.
                    CEnvir.Enqueue(new C.DeleteFriends { Name = FriendSelectedRow.Rank.FriendName});
                    FriendSelectedRow = null;
                };
            };

            //组队
            TeamButton = DXManager.InitObject<DXButton>();
            TeamButton.Parent = FriendImageControl;
            TeamButton.Label.Text = "邀请组队";
            TeamButton.Location = new Vector2Int(ChatButton.Location.x, ChatButton.Location.y + ChatButton.Size.y + 10);
            TeamButton.ButtonType = ButtonType.Default;
            TeamButton.Size = new Vector2Int(80, DXControl.SmallButtonHeight);
            TeamButton.MouseClick += (o, e) =>
            {
                // Observers cannot invite; the click is ignored without a message.
                if (GameScene.Game.Observer)
                    return;

                // A group already holding 15 or more members refuses the invite with a system chat
                // line.
                if (GameScene.Game.GroupBox.Members.Count >= 15)
                {
                    GameScene.Game.ReceiveChat("队伍成员数量已达到上限", MessageType.System);
                    return;
                }

                if (GameScene.Game.GroupBox.Members.Count >= 15)
                {
                    GameScene.Game.ReceiveChat("你不是你们队伍的队长.", MessageType.System);
                    return;
                }

                // Online check comes last, so group limits are reported before an offline friend
                // is.
                if (!FriendSelectedRow.Rank.IsOnLine)
                {
                    GameScene.Game.ReceiveChat("好友不在线", MessageType.System);
                    return;
                }

                // Invites by name, taken from the selected row's Rank.
                CEnvir.Enqueue(new C.GroupInvite { Name = FriendSelectedRow.Rank.FriendName });
            };

            //拉黑
            BlockButton = DXManager.InitObject<DXButton>();
            BlockButton.Parent = FriendImageControl;
            BlockButton.Label.Text = "拉黑";
            // Sits right of TeamButton on the second button line, at x 105.
            BlockButton.Location = new Vector2Int(TeamButton.Location.x + TeamButton.Size.x + 5, TeamButton.Location.y);
            BlockButton.ButtonType = ButtonType.Default;
            BlockButton.Size = new Vector2Int(80, DXControl.SmallButtonHeight);
            BlockButton.MouseClick += (o, e) =>
             {
                 DXMessageBox ComboAttribute = DXManager.InitObject<DXMessageBox>();
                 ComboAttribute.message = "确定拉黑" + NameLabel.Text + "吗?";
                 ComboAttribute.caption = "拉入黑名单";
                 ComboAttribute.buttons = DXMessageBoxButtons.YesNo;
                 ComboAttribute.YesButton.MouseClick += (b, c) =>
                 {
                     // Same confirm flow as deletion: sends C.BlockAdd on Yes, then clears the
                     // selection, which hides the panel.
                     CEnvir.Enqueue(new C.BlockAdd { Name = FriendSelectedRow.Rank.FriendName });
                     FriendSelectedRow = null;
                 };
             };
        }

        /// <summary>
        /// Rows of the requests and friends tabs, in list order; each update method disposes and
        /// clears its list before refilling it, and UpdateLocations walks them to scroll.
        /// </summary>
        public List<ApplyFriendsRow> ApplyFriendsRows = new List<ApplyFriendsRow>();
        public List<FriendsRow> FriendsRows = new List<FriendsRow>();
        /// <summary>
        /// Header rows are kept outside the row lists so scrolling never moves them; each update
        /// method disposes its previous header before making a new one.
        /// </summary>
        private FriendsRow FriendsHeader;
        private ApplyFriendsRow ApplyFriendsHeader;
        private BlockFriendsRow BlockFriendsHeader;
        /// <summary>
        /// Rebuilds the friends tab from the given list. Example: 12 entries give rows at y 0 to
        /// 440, MaxValue 480 against a VisibleSize of 400, and an enabled bar; 9 entries give
        /// MaxValue 360 and a disabled bar; an empty list leaves just the header and MaxValue 0.
        /// </summary>
        public void UpdateFriends(List<Friends> friends)
        {
            // This local is replaced by the argument below; the Clear before that empties only
            // this fresh list, never the caller's.
            var Friends = new List<Friends>();

            // Without this, each update would stack another header on the tab.
            if (FriendsHeader != null && !FriendsHeader.IsDisposed)
                FriendsHeader.Dispose();

            FriendsRow Header = DXManager.InitObject<FriendsRow>();
            FriendsHeader = Header;
            // The header goes on the tab itself, outside the masked container, so it stays fixed
            // while rows scroll beneath it.
            Header.Parent = FriendsTab;
            // Setting Header true runs FriendsRow.OnHeaderChanged, which turns this row into the
            // column titles.
            Header.Header = true;

            // Old rows are disposed before the list is cleared so none are left in the scene
            // without a reference.
            for (int i = 0; i < FriendsRows.Count; i++)
                FriendsRows[i].Dispose();
            FriendsRows.Clear();
            Friends.Clear();

            Friends = friends;

            // Every row is 40 tall, so the scrollable height is count times 40.
            FriendsScrollBar.MaxValue = friends.Count * 40;
            FriendsScrollBar.VisibleSize = FriendControl.Size.y;

            // The bar is enabled from 10 entries upward; 10 rows fill exactly the 400-unit
            // container.
            FriendsScrollBar.Enabled = friends.Count >= 10;

            // Removing before adding keeps one subscription of each handler however often this
            // method runs; once the other two update methods have also run, the dialog's wheel and
            // drag feed all three scroll bars.
            MouseWheel -= FriendsScrollBar.DoMouseWheel;
            MouseDrag -= FriendsScrollBar.DoMouseDrag;
            MouseWheel += FriendsScrollBar.DoMouseWheel;
            MouseDrag += FriendsScrollBar.DoMouseDrag;

            // Rows are placed top-down at 0, 40, 80 and so on in the given order; UpdateLocations
            // later recomputes these from the scroll value.
            int y = 0;
            foreach (var friend in Friends)
            {
                var data = DXManager.InitObject<FriendsRow>();
                data.Parent = FriendControl;
                data.Location = new Vector2Int(0, y);
                // Starts hidden; the Rank assignment below makes a row visible for a non-null
                // entry, and a null entry leaves it hidden.
                data.Visible = false;
                data.Rank = friend;
                FriendsRows.Add(data);

                // Rows forward their own wheel and drag to the bar so the bar also receives input
                // that lands on a row.
                data.MouseWheel += FriendsScrollBar.DoMouseWheel;
                data.MouseDrag += FriendsScrollBar.DoMouseDrag;
                // data is declared inside the loop, so each handler selects its own row.
                data.MouseClick += (o, e) => FriendSelectedRow = data;

                // UpdateLocations steps by each row's Size.y, which is also 40, so both layouts
                // agree.
                y += 40;
            }
        }

        /// <summary>
        /// Rebuilds the requests tab the same way UpdateFriends rebuilds the friends tab, with rows
        /// in AppFriendControl, its own header and scroll bar, and clicks routed to
        /// ApplyFriendSelectedRow.
        /// </summary>
        public void UpdateApplyFriends(List<Friends> friends)
        {
            var Friends = new List<Friends>();

            // Drops the previous requests header so repeated updates keep a single one.
            if (ApplyFriendsHeader != null && !ApplyFriendsHeader.IsDisposed)
                ApplyFriendsHeader.Dispose();

            ApplyFriendsRow Header = DXManager.InitObject<ApplyFriendsRow>();
            ApplyFriendsHeader = Header;
            // Parented to the tab rather than to AppFriendControl, so it is not clipped or
            // scrolled.
            Header.Parent = ApplyFriendsTab;
            Header.Header = true;

            for (int i = 0; i < ApplyFriendsRows.Count; i++)
                ApplyFriendsRows[i].Dispose();
            ApplyFriendsRows.Clear();
            Friends.Clear();

            Friends = friends;

            ApplyFriendsScrollBar.MaxValue = friends.Count * 40;
            ApplyFriendsScrollBar.VisibleSize = AppFriendControl.Size.y;

            // Same threshold as the friends tab: 10 or more entries enable the bar.
            ApplyFriendsScrollBar.Enabled = friends.Count >= 10;

            // Same remove-then-add pairing as in UpdateFriends, here for ApplyFriendsScrollBar.
            MouseWheel -= ApplyFriendsScrollBar.DoMouseWheel;
            MouseDrag -= ApplyFriendsScrollBar.DoMouseDrag;
            MouseWheel += ApplyFriendsScrollBar.DoMouseWheel;
            MouseDrag += ApplyFriendsScrollBar.DoMouseDrag;

            int y = 0;
            foreach (var friend in Friends)
            {
                var data = DXManager.InitObject<ApplyFriendsRow>();
                data.Parent = AppFriendControl;
                data.Location = new Vector2Int(0, y);
                // Hidden until Rank is set; ApplyFriendsRow.OnRankChanged shows the row for a
                // non-null entry.
                data.Visible = false;
                data.Rank = friend;
                ApplyFriendsRows.Add(data);

                data.MouseWheel += ApplyFriendsScrollBar.DoMouseWheel;
                data.MouseDrag += ApplyFriendsScrollBar.DoMouseDrag;
                // Clicking a request row only moves the highlight; the confirm and cancel buttons
                // on the row send the packets.
                data.MouseClick += (o, e) => ApplyFriendSelectedRow = data;

                y += 40;
            }
        }

        /// <summary>
        /// Despite its name the parameter is a tab number: 1 moves FriendsRows, 2 moves
        /// ApplyFriendsRows and 3 moves BlockFriendsRows, and any other value does nothing. Rows
        /// are stacked from minus the scroll value; with Value 80 the first three rows land at -80,
        /// -40 and 0, so only the third starts inside the masked area.
        /// </summary>
        public void UpdateLocations(int Friends)
        {
            // The -1 is never used; every handled case overwrites y before placing rows.
            int y = -1;

            switch (Friends)
            {
                case 1:
                    y = -FriendsScrollBar.Value;
                    foreach (FriendsRow row in FriendsRows)
                    {
                        row.Location = new Vector2Int(0, y);
                        // Stepping by row.Size.y keeps rows packed even if a row type's height
                        // changes.
                        y += row.Size.y;
                    }
                    break;
                case 2:
                    y = -ApplyFriendsScrollBar.Value;
                    foreach (ApplyFriendsRow row in ApplyFriendsRows)
                    {
                        row.Location = new Vector2Int(0, y);
                        y += row.Size.y;
                    }
                    break;
                case 3:
                    y = -BlockScrollBar.Value;
                    // BlockFriendsRows is declared below this method; field order does not matter
                    // in C#.
                    foreach (BlockFriendsRow row in BlockFriendsRows)
                    {
                        row.Location = new Vector2Int(0, y);
                        y += row.Size.y;
                    }
                    break;

            }
        }

        /// <summary>
        /// Rows of the block-list tab, filled by UpdateBlock and moved by UpdateLocations(3).
        /// </summary>
        public List<BlockFriendsRow> BlockFriendsRows = new List<BlockFriendsRow>();
        /// <summary>
        /// Rebuilds the block-list tab like UpdateFriends, with rows in BlockFriendsControl, their
        /// own header and scroll bar, and clicks routed to BlockFriendSelectedRow.
        /// </summary>
        public void UpdateBlock(List<Friends> friends)
        {
            var Friends = new List<Friends>();

            // Keeps a single block-list header across repeated updates.
            if (BlockFriendsHeader != null && !BlockFriendsHeader.IsDisposed)
                BlockFriendsHeader.Dispose();

            BlockFriendsRow Header = DXManager.InitObject<BlockFriendsRow>();
            BlockFriendsHeader = Header;
            // On the tab, outside the mask, so it stays fixed while rows scroll.
            Header.Parent = BlockTab;
            Header.Header = true;

            for (int i = 0; i < BlockFriendsRows.Count; i++)
                BlockFriendsRows[i].Dispose();
            BlockFriendsRows.Clear();
            Friends.Clear();

            Friends = friends;

            BlockScrollBar.MaxValue = friends.Count * 40;
            BlockScrollBar.VisibleSize = BlockFriendControl.Size.y;

            // Same 10-entry threshold as the other tabs.
            BlockScrollBar.Enabled = friends.Count >= 10;

            // Same remove-then-add pairing, here for BlockScrollBar.
            MouseWheel -= BlockScrollBar.DoMouseWheel;
            MouseDrag -= BlockScrollBar.DoMouseDrag;
            MouseWheel += BlockScrollBar.DoMouseWheel;
            MouseDrag += BlockScrollBar.DoMouseDrag;

            int y = 0;
            foreach (var friend in Friends)
            {
                var data = DXManager.InitObject<BlockFriendsRow>();
                data.Parent = BlockFriendControl;
                data.Location = new Vector2Int(0, y);
                // A non-null Rank makes the row visible in BlockFriendsRow.OnRankChanged.
                data.Visible = false;
                data.Rank = friend;
                BlockFriendsRows.Add(data);

                data.MouseWheel += BlockScrollBar.DoMouseWheel;
                data.MouseDrag += BlockScrollBar.DoMouseDrag;
                // Clicking a block row only moves the highlight; unblocking goes through the row's
                // own button.
                data.MouseClick += (o, e) => BlockFriendSelectedRow = data;

                y += 40;
            }
        }


        /// <summary>
        /// Turns a MirClass value into the text of its DescriptionAttribute by finding the enum
        /// member named like the value. A member without the attribute gives null. A value that is
        /// not a named member has no such member, so indexing [0] throws. Rows reach this through
        /// GameScene.Game.FriendsBox.
        /// </summary>
        public string ClassType(MirClass mirClass)
        {
            return typeof(MirClass).GetMember(mirClass.ToString())[0].GetCustomAttribute<DescriptionAttribute>()?.Description;
        }


        #region IsDispose
        /// <summary>
        /// Runs the base disposal first. The child cleanup below runs only when disposing is false;
        /// with true the method ends after the base call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing) return;

            // Each child is disposed only if not already disposed, then its field is nulled so
            // later checks see null; the same pattern repeats for every field below.
            if (FriendsControl != null)
            {
                if (!FriendsControl.IsDisposed)
                    FriendsControl.Dispose();

                FriendsControl = null;
            }

            if (FriendTabControl != null)
            {
                if (!FriendTabControl.IsDisposed)
                    FriendTabControl.Dispose();

                FriendTabControl = null;
            }

            if (FriendsTab != null)
            {
                if (!FriendsTab.IsDisposed)
                    FriendsTab.Dispose();

                FriendsTab = null;
            }

            if (ApplyFriendsTab != null)
            {
                if (!ApplyFriendsTab.IsDisposed)
                    ApplyFriendsTab.Dispose();

                ApplyFriendsTab = null;
            }

            if (FriendsScrollBar != null)
            {
                if (!FriendsScrollBar.IsDisposed)
                    FriendsScrollBar.Dispose();

                FriendsScrollBar = null;
            }

            if (ApplyFriendsScrollBar != null)
            {
                if (!ApplyFriendsScrollBar.IsDisposed)
                    ApplyFriendsScrollBar.Dispose();

                ApplyFriendsScrollBar = null;
            }

            // Rows are disposed one by one, skipping null entries; the lists themselves keep their
            // references.
            for (int i = 0; i < FriendsRows.Count; i++)
            {
                if (FriendsRows[i] == null) continue;

                if (!FriendsRows[i].IsDisposed)
                    FriendsRows[i].Dispose();
            }

            for (int i = 0; i < ApplyFriendsRows.Count; i++)
            {
                if (ApplyFriendsRows[i] == null) continue;

                if (!ApplyFriendsRows[i].IsDisposed)
                    ApplyFriendsRows[i].Dispose();
            }

            // The panel buttons and NameLabel are disposed after the rows, each only if not
            // already disposed.
            if (ChatButton != null)
            {
                if (!ChatButton.IsDisposed)
                    ChatButton.Dispose();

                ChatButton = null;
            }

            if (SeeButton != null)
            {
                if (!SeeButton.IsDisposed)
                    SeeButton.Dispose();

                SeeButton = null;
            }

            if (DeleteFriendButton != null)
            {
                if (!DeleteFriendButton.IsDisposed)
                    DeleteFriendButton.Dispose();

                DeleteFriendButton = null;
            }

            if (TeamButton != null)
            {
                if (!TeamButton.IsDisposed)
                    TeamButton.Dispose();

                TeamButton = null;
            }

            if (BlockButton != null)
            {
                if (!BlockButton.IsDisposed)
                    BlockButton.Dispose();

                BlockButton = null;
            }

            if (NameLabel != null)
            {
                if (!NameLabel.IsDisposed)
                    NameLabel.Dispose();

                NameLabel = null;
            }
        }
        #endregion
        #region FriendsRow

        /// <summary>
        /// One 680x40 line in the friends list with name, level, class, guild and online labels
        /// drawn over a background image; with Header set it becomes the column-title line instead.
        /// </summary>
        public class FriendsRow : DXControl
        {
            #region Header

            /// <summary>
            /// Only a real change calls OnHeaderChanged, so setting true twice builds one title
            /// panel; UpdateFriends sets it once on a fresh row.
            /// </summary>
            public bool Header
            {
                get => _Header;
                set
                {
                    if (_Header == value) return;

                    bool oldValue = _Header;
                    _Header = value;

                    OnHeaderChanged(oldValue, value);
                }
            }
            private bool _Header;

            public event EventHandler<EventArgs> HeaderChanged;
            /// <summary>
            /// Adds a bordered 680x40 panel and moves the five labels from the background image
            /// onto it, then respaces them 90 apart. Example: Name at x 10 and 56 wide puts Level
            /// at 10 + 56 + 90 = 156, Class at 302, Guild at 448 and Online at 594.
            /// </summary>
            public void OnHeaderChanged(bool oValue, bool nValue)
            {
                var panel = DXManager.InitObject<DXControl>();
                panel.Parent = this;
                panel.Size = new Vector2Int(680, 40);
                panel.Border = true;
                panel.BorderColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                panel.Location = new Vector2Int(0, 0);


                // Re-parenting keeps the same label objects, so Dispose still finds them through
                // the fields.
                NameLabel.Parent = panel;
                LevelLabel.Parent = panel;
                ClassLabel.Parent = panel;
                GuildLabel.Parent = panel;
                OnlineLabel.Parent = panel;

                NameLabel.Text = "角色名称";
                LevelLabel.Text = "角色等级";
                ClassLabel.Text = "角色职业";
                GuildLabel.Text = "帮派";
                OnlineLabel.Text = "状态";

                NameLabel.Location = new Vector2Int(10, 9);
                LevelLabel.Location = new Vector2Int(NameLabel.Location.x + NameLabel.Size.x + 90, NameLabel.Location.y);
                ClassLabel.Location = new Vector2Int(LevelLabel.Location.x + LevelLabel.Size.x + 90, LevelLabel.Location.y);
                GuildLabel.Location = new Vector2Int(ClassLabel.Location.x + ClassLabel.Size.x + 90, ClassLabel.Location.y);
                OnlineLabel.Location = new Vector2Int(GuildLabel.Location.x + GuildLabel.Size.x + 90, GuildLabel.Location.y);

                // Title labels use the same gold colour as the panel border.
                NameLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                LevelLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                ClassLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                GuildLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                OnlineLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);

                HeaderChanged?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// Setting a different Friends value refreshes the labels through OnRankChanged; the
            /// same reference again does nothing.
            /// </summary>
            public Friends Rank
            {
                get => _Rank;
                set
                {
                    if (_Rank == value) return;

                    Friends oldValue = _Rank;
                    _Rank = value;

                    OnRankChanged(oldValue, value);
                }
            }
            private Friends _Rank;

            public event EventHandler<EventArgs> RankChanged;
            /// <summary>
            /// A null Rank clears every label and hides the row; otherwise the row is shown and
            /// filled from Rank.
            /// </summary>
            public void OnRankChanged(Friends oValue, Friends nValue)
            {
                if (Rank == null)
                {
                    NameLabel.Text = "";
                    LevelLabel.Text = "";
                    ClassLabel.Text = "";
                    GuildLabel.Text = "";
                    OnlineLabel.Text = "";

                    Visible = false;
                    return;
                }

                Visible = true;

                NameLabel.Text = Rank.FriendName;
                LevelLabel.Text = Rank.Level.ToString();
                // Class text comes from ClassType on GameScene.Game.FriendsBox, so that reference
                // must be set before any row receives a Rank.
                ClassLabel.Text = GameScene.Game.FriendsBox.ClassType(Rank.Class);
                // An empty GuildName shows placeholder text instead of a blank.
                GuildLabel.Text = (Rank.GuildName == string.Empty) ? "暂无" : Rank.GuildName;
                OnlineLabel.Text = Rank.IsOnLine ? "在线" : "离线";
                // Name, level and class turn grey; guild and online keep the white set in Awake.
                NameLabel.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
                LevelLabel.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
                ClassLabel.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);

                RankChanged?.Invoke(this, EventArgs.Empty);
            }


            /// <summary>
            /// Set by the dialog's FriendSelectedRow handlers; only a change of value repaints the
            /// row.
            /// </summary>
            public bool Selected
            {
                get => _Selected;
                set
                {
                    if (_Selected == value) return;

                    bool oldValue = _Selected;
                    _Selected = value;

                    OnSelectedChanged(oldValue, value);
                }
            }
            private bool _Selected;

            public event EventHandler<EventArgs> SelectedChanged;
            /// <summary>
            /// Selected rows use the blue-grey colour and others a dark brown. Awake starts every
            /// row with the blue-grey colour, so a row only turns brown after being selected and
            /// then deselected.
            /// </summary>
            public void OnSelectedChanged(bool oValue, bool nValue)
            {
                BackColour = Selected ? new Color(80 / 255F, 80 / 255F, 125 / 255F) : new Color(25 / 255F, 20 / 255F, 0);
                SelectedChanged?.Invoke(this, EventArgs.Empty);
            }
            #endregion

            public DXButton RemoveFriendButton, BlockButton;
            /// <summary>
            /// Created in Awake on the background image; OnHeaderChanged re-parents them for the
            /// title row.
            /// </summary>
            public DXLabel NameLabel, LevelLabel, ClassLabel, GuildLabel, OnlineLabel;
            /// <summary>
            /// Sets name and a 680x40 size, adds the background image, then lays out the labels.
            /// Data labels are spaced wider than the header's: Name at x 22, Level at 22 + 56 + 170
            /// = 248 and Class at 248 + 56 + 140 = 444.
            /// </summary>
            protected override void Awake()
            {
                base.Awake();

                name = "FriendsRow";
                Size = new Vector2Int(680, 40);
                BackColour = new Color(80 / 255F, 80 / 255F, 125 / 255F);

                var image = DXManager.InitObject<DXImageControl>();
                image.Parent = this;
                image.Size = new Vector2Int(680, 40);
                image.LibraryFile = LibraryFile.Interface;
                image.Index = 821;
                // FixedSize keeps the image at the 680x40 given above.
                image.FixedSize = true;
                image.Location = new Vector2Int(0, 0);


                #region NameLabel
                NameLabel = DXManager.InitObject<DXLabel>();
                NameLabel.Parent = image;
                NameLabel.Location = new Vector2Int(22, 9);
                NameLabel.Size = new Vector2Int(56, 14);
                NameLabel.ForeColour = Color.white;
                NameLabel.DrawFormat = TextAnchor.MiddleCenter;
                NameLabel.IsControl = false;
                NameLabel.Outline = false;
                NameLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region LevelLabel
                LevelLabel = DXManager.InitObject<DXLabel>();
                LevelLabel.Parent = image;
                LevelLabel.Location = new Vector2Int(NameLabel.Location.x + NameLabel.Size.x + 170, NameLabel.Location.y);
                LevelLabel.Size = new Vector2Int(56, 14);
                LevelLabel.ForeColour = Color.white;
                LevelLabel.DrawFormat = TextAnchor.MiddleCenter;
                LevelLabel.IsControl = false;
                LevelLabel.Outline = false;
                LevelLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region ClassLabel
                ClassLabel = DXManager.InitObject<DXLabel>();
                ClassLabel.Parent = image;
                ClassLabel.Location = new Vector2Int(LevelLabel.Location.x + LevelLabel.Size.x + 140, LevelLabel.Location.y);
                ClassLabel.Size = new Vector2Int(56, 14);
                ClassLabel.ForeColour = Color.white;
                ClassLabel.DrawFormat = TextAnchor.MiddleCenter;
                ClassLabel.IsControl = false;
                ClassLabel.Outline = false;
                ClassLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region GuildLabel
                GuildLabel = DXManager.InitObject<DXLabel>();
                GuildLabel.Parent = image;
                GuildLabel.Location = new Vector2Int(ClassLabel.Location.x + ClassLabel.Size.x + 140, ClassLabel.Location.y);
                GuildLabel.Size = new Vector2Int(56, 14);
                GuildLabel.ForeColour = Color.white;
                GuildLabel.DrawFormat = TextAnchor.MiddleCenter;
                GuildLabel.IsControl = false;
                GuildLabel.Outline = false;
                GuildLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region OnlineLabel
                OnlineLabel = DXManager.InitObject<DXLabel>();
                OnlineLabel.Parent = image;
                OnlineLabel.Location = new Vector2Int(GuildLabel.Location.x + GuildLabel.Size.x + 125, GuildLabel.Location.y);
                OnlineLabel.Size = new Vector2Int(56, 14);
                OnlineLabel.ForeColour = Color.white;
                OnlineLabel.DrawFormat = TextAnchor.MiddleCenter;
                OnlineLabel.IsControl = false;
                OnlineLabel.Outline = false;
                OnlineLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion
            }

            #region IsDisposed

            /// <summary>
            /// Like the dialog, the child cleanup runs only when disposing is false, disposing each
            /// listed child if it is still alive and nulling its field.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);

                if (!disposing)
                {
                    if (RemoveFriendButton != null)
                    {
                        if (!RemoveFriendButton.IsDisposed)
                            RemoveFriendButton.Dispose();

                        RemoveFriendButton = null;
                    }

                    if (BlockButton != null)
                    {
                        if (!BlockButton.IsDisposed)
                            BlockButton.Dispose();

                        BlockButton = null;
                    }

                    if (NameLabel != null)
                    {
                        if (!NameLabel.IsDisposed)
                            NameLabel.Dispose();

                        NameLabel = null;
                    }

                    if (LevelLabel != null)
                    {
                        if (!LevelLabel.IsDisposed)
                            LevelLabel.Dispose();

                        LevelLabel = null;
                    }

                    if (ClassLabel != null)
                    {
                        if (!ClassLabel.IsDisposed)
                            ClassLabel.Dispose();

                        ClassLabel = null;
                    }
                }
            }

            #endregion
        }

        #endregion
        #region ApplyFriendsRow

        /// <summary>
        /// One request line with name, level, class and guild labels plus confirm and cancel
        /// buttons that send packets named after the row's NameLabel text; as a header it drops
        /// both buttons.
        /// </summary>
        public class ApplyFriendsRow : DXControl
        {
            #region Header

            /// <summary>
            /// UpdateApplyFriends sets this once to true on a fresh row, which triggers
            /// OnHeaderChanged.
            /// </summary>
            public bool Header
            {
                get => _Header;
                set
                {
                    if (_Header == value) return;

                    bool oldValue = _Header;
                    _Header = value;

                    OnHeaderChanged(oldValue, value);
                }
            }
            private bool _Header;

            public event EventHandler<EventArgs> HeaderChanged;
            /// <summary>
            /// Builds the bordered title panel, stores it in namePanel1, moves the four labels onto
            /// it with title text, and disposes both buttons. Spacing is 70: Name at x 10, Level at
            /// 136, Class at 262 and Guild at 388.
            /// </summary>
            public void OnHeaderChanged(bool oValue, bool nValue)
            {
                namePanel1 = DXManager.InitObject<DXControl>();
                namePanel1.Parent = this;
                namePanel1.Size = new Vector2Int(680, 40);
                namePanel1.Border = true;
                namePanel1.BorderColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                namePanel1.Location = new Vector2Int(0, 0);


                NameLabel.Parent = namePanel1;
                LevelLabel.Parent = namePanel1;
                ClassLabel.Parent = namePanel1;
                GuildLabel.Parent = namePanel1;

                NameLabel.Text = "角色名称";
                LevelLabel.Text = "角色等级";
                ClassLabel.Text = "角色职业";
                GuildLabel.Text = "帮派";

                // The fields still point at the disposed buttons; Dispose below checks IsDisposed
                // first, so they are not disposed twice.
                ConfrimButton.Dispose();
                CancelButton.Dispose();

                NameLabel.Location = new Vector2Int(10, 9);
                LevelLabel.Location = new Vector2Int(NameLabel.Location.x + NameLabel.Size.x + 70, NameLabel.Location.y);
                ClassLabel.Location = new Vector2Int(LevelLabel.Location.x + LevelLabel.Size.x + 70, LevelLabel.Location.y);
                GuildLabel.Location = new Vector2Int(ClassLabel.Location.x + ClassLabel.Size.x + 70, ClassLabel.Location.y);

                NameLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                LevelLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                ClassLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                GuildLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);

                HeaderChanged?.Invoke(this, EventArgs.Empty);
            }

            public Friends Rank
            {
                get => _Rank;
                set
                {
                    if (_Rank == value) return;

                    Friends oldValue = _Rank;
                    _Rank = value;

                    OnRankChanged(oldValue, value);
                }
            }
            private Friends _Rank;

            public event EventHandler<EventArgs> RankChanged;
            /// <summary>
            /// Same as FriendsRow.OnRankChanged except there is no online label: null clears and
            /// hides, otherwise the labels are filled and the row shown.
            /// </summary>
            public void OnRankChanged(Friends oValue, Friends nValue)
            {
                if (Rank == null)
                {
                    NameLabel.Text = "";
                    LevelLabel.Text = "";
                    ClassLabel.Text = "";
                    GuildLabel.Text = "";

                    Visible = false;
                    return;
                }

                Visible = true;

                NameLabel.Text = Rank.FriendName;
                LevelLabel.Text = Rank.Level.ToString();
                ClassLabel.Text = GameScene.Game.FriendsBox.ClassType(Rank.Class);
                // An empty GuildName shows placeholder text.
                GuildLabel.Text = (Rank.GuildName == string.Empty) ? "暂无" : Rank.GuildName;
               
                NameLabel.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
                LevelLabel.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
                ClassLabel.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);

                RankChanged?.Invoke(this, EventArgs.Empty);
            }

            public bool Selected
            {
                get => _Selected;
                set
                {
                    if (_Selected == value) return;

                    bool oldValue = _Selected;
                    _Selected = value;

                    OnSelectedChanged(oldValue, value);
                }
            }
            private bool _Selected;

            public event EventHandler<EventArgs> SelectedChanged;
            /// <summary>
            /// Same two colours as FriendsRow; Awake starts the row in the selected colour.
            /// </summary>
            public void OnSelectedChanged(bool oValue, bool nValue)
            {
                BackColour = Selected ? new Color(80 / 255F, 80 / 255F, 125 / 255F) : new Color(25 / 255F, 20 / 255F, 0);
                SelectedChanged?.Invoke(this, EventArgs.Empty);
            }
            #endregion

            /// <summary>
            /// Title panel made by OnHeaderChanged; stays null on data rows.
            /// </summary>
            private DXControl namePanel1;
            public DXButton ConfrimButton, CancelButton;
            public DXLabel NameLabel, LevelLabel, ClassLabel, GuildLabel;
            /// <summary>
            /// Row size is 660x40 while the background image is 680 wide. Labels sit on the image
            /// with gaps of 150 then 120: Name at x 22, Level at 228 and Class at 404; the buttons
            /// go on the row itself.
            /// </summary>
            protected override void Awake()
            {
                base.Awake();

                name = "FriendsRow";
                Size = new Vector2Int(660, 40);
                BackColour = new Color(80 / 255F, 80 / 255F, 125 / 255F);

                var image = DXManager.InitObject<DXImageControl>();
                image.Parent = this;
                image.Size = new Vector2Int(680, 40);
                image.LibraryFile = LibraryFile.Interface;
                image.Index = 821;
                image.FixedSize = true;
                image.Location = new Vector2Int(0, 0);


                #region NameLabel
                NameLabel = DXManager.InitObject<DXLabel>();
                NameLabel.Parent = image;
                NameLabel.Location = new Vector2Int(22, 9);
                NameLabel.Size = new Vector2Int(56, 14);
                NameLabel.ForeColour = Color.white;
                NameLabel.DrawFormat = TextAnchor.MiddleCenter;
                NameLabel.IsControl = false;
                NameLabel.Outline = false;
                NameLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region LevelLabel
                LevelLabel = DXManager.InitObject<DXLabel>();
                LevelLabel.Parent = image;
                LevelLabel.Location = new Vector2Int(NameLabel.Location.x + NameLabel.Size.x + 150, NameLabel.Location.y);
                LevelLabel.Size = new Vector2Int(56, 14);
                LevelLabel.ForeColour = Color.white;
                LevelLabel.DrawFormat = TextAnchor.MiddleCenter;
                LevelLabel.IsControl = false;
                LevelLabel.Outline = false;
                LevelLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region ClassLabel
                ClassLabel = DXManager.InitObject<DXLabel>();
                ClassLabel.Parent = image;
                ClassLabel.Location = new Vector2Int(LevelLabel.Location.x + LevelLabel.Size.x + 120, LevelLabel.Location.y);
                ClassLabel.Size = new Vector2Int(56, 14);
                ClassLabel.ForeColour = Color.white;
                ClassLabel.DrawFormat = TextAnchor.MiddleCenter;
                ClassLabel.IsControl = false;
                ClassLabel.Outline = false;
                ClassLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region GuildLabel
                GuildLabel = DXManager.InitObject<DXLabel>();
                GuildLabel.Parent = image;
                GuildLabel.Location = new Vector2Int(ClassLabel.Location.x + ClassLabel.Size.x + 120, ClassLabel.Location.y);
                GuildLabel.Size = new Vector2Int(56, 14);
                GuildLabel.ForeColour = Color.white;
                GuildLabel.DrawFormat = TextAnchor.MiddleCenter;
                GuildLabel.IsControl = false;
                GuildLabel.Outline = false;
                GuildLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region ConfrimButton
                ConfrimButton = DXManager.InitObject<DXButton>();
                // The buttons are parented to the row, not the image, so the header's label
                // re-parenting leaves them alone until OnHeaderChanged disposes them.
                ConfrimButton.Parent = this;
                ConfrimButton.Label.Text = "确定";
                ConfrimButton.Location = new Vector2Int(GuildLabel.Location.x + GuildLabel.Size.x + 80, GuildLabel.Location.y);
                ConfrimButton.ButtonType = ButtonType.Default;
                ConfrimButton.Size = new Vector2Int(80, DXControl.SmallButtonHeight);
                // Reads NameLabel.Text at click time, so it sends whatever name OnRankChanged last
                // displayed.
                ConfrimButton.MouseClick += (o, e) => CEnvir.Enqueue(new C.ApplyFriends { Name = NameLabel.Text });
                #endregion

                #region CancelButton
                CancelButton = DXManager.InitObject<DXButton>();
                CancelButton.Parent = this;
                CancelButton.Label.Text = "取消";
                // Placed directly right of the confirm button with no gap.
                CancelButton.Location = new Vector2Int(ConfrimButton.Location.x + ConfrimButton.Size.x, ConfrimButton.Location.y);
                CancelButton.ButtonType = ButtonType.Default;
                CancelButton.Size = new Vector2Int(80, DXControl.SmallButtonHeight);
                // Sends C.WithdrawFriends with the displayed name; the row stays until
                // UpdateApplyFriends runs again.
                CancelButton.MouseClick += (o, e) => CEnvir.Enqueue(new C.WithdrawFriends { Name = NameLabel.Text});
                #endregion
            }

            #region IsDisposed

            /// <summary>
            /// Child cleanup only when disposing is false, as in the other row types.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);

                if (!disposing)
                {
                    if (ConfrimButton != null)
                    {
                        if (!ConfrimButton.IsDisposed)
                            ConfrimButton.Dispose();

                        ConfrimButton = null;
                    }

                    if (CancelButton != null)
                    {
                        if (!CancelButton.IsDisposed)
                            CancelButton.Dispose();

                        CancelButton = null;
                    }

                    if (NameLabel != null)
                    {
                        if (!NameLabel.IsDisposed)
                            NameLabel.Dispose();

                        NameLabel = null;
                    }

                    if (LevelLabel != null)
                    {
                        if (!LevelLabel.IsDisposed)
                            LevelLabel.Dispose();

                        LevelLabel = null;
                    }

                    if (ClassLabel != null)
                    {
                        if (!ClassLabel.IsDisposed)
                            ClassLabel.Dispose();

                        ClassLabel = null;
                    }
                }
            }

            #endregion
        }

        #endregion
        #region BlockFriendsRow

        /// <summary>
        /// One block-list line with name, level, class and guild labels and a button that sends
        /// C.DeleteBlack after a confirmation box; as a header it drops the button.
        /// </summary>
        public class BlockFriendsRow : DXControl
        {
            #region Header

            /// <summary>
            /// UpdateBlock sets this once to true on a fresh row.
            /// </summary>
            public bool Header
            {
                get => _Header;
                set
                {
                    if (_Header == value) return;

                    bool oldValue = _Header;
                    _Header = value;

                    OnHeaderChanged(oldValue, value);
                }
            }
            private bool _Header;

            public event EventHandler<EventArgs> HeaderChanged;
            /// <summary>
            /// Builds the bordered title panel, moves the four labels onto it with title text, and
            /// disposes the unblock button. Spacing matches ApplyFriendsRow's header: 10, 136, 262
            /// and 388.
            /// </summary>
            public void OnHeaderChanged(bool oValue, bool nValue)
            {
                var panel = DXManager.InitObject<DXControl>();
                panel.Parent = this;
                panel.Size = new Vector2Int(680, 40);
                panel.Border = true;
                panel.BorderColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                panel.Location = new Vector2Int(0, 0);

                NameLabel.Parent = panel;
                LevelLabel.Parent = panel;
                ClassLabel.Parent = panel;
                GuildLabel.Parent = panel;

                NameLabel.Text = "角色名称";
                LevelLabel.Text = "角色等级";
                ClassLabel.Text = "角色职业";
                GuildLabel.Text = "帮派";


                // The field keeps pointing at the disposed button; Dispose below skips it through
                // the IsDisposed check.
                BlockButton.Dispose();

                NameLabel.Location = new Vector2Int(10, 9);
                LevelLabel.Location = new Vector2Int(NameLabel.Location.x + NameLabel.Size.x + 70, NameLabel.Location.y);
                ClassLabel.Location = new Vector2Int(LevelLabel.Location.x + LevelLabel.Size.x + 70, LevelLabel.Location.y);
                GuildLabel.Location = new Vector2Int(ClassLabel.Location.x + ClassLabel.Size.x + 70, ClassLabel.Location.y);


                NameLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                LevelLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                ClassLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                GuildLabel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);

                HeaderChanged?.Invoke(this, EventArgs.Empty);
            }

            public Friends Rank
            {
                get => _Rank;
                set
                {
                    if (_Rank == value) return;

                    Friends oldValue = _Rank;
                    _Rank = value;

                    OnRankChanged(oldValue, value);
                }
            }
            private Friends _Rank;

            public event EventHandler<EventArgs> RankChanged;
            /// <summary>
            /// Null clears the labels and hides the row; otherwise the row is shown and name,
            /// level, class and guild are filled, with an empty guild shown as placeholder text.
            /// </summary>
            public void OnRankChanged(Friends oValue, Friends nValue)
            {
                if (Rank == null)
                {
                    NameLabel.Text = "";
                    LevelLabel.Text = "";
                    ClassLabel.Text = "";
                    GuildLabel.Text = "";

                    Visible = false;
                    return;
                }

                Visible = true;

                NameLabel.Text = Rank.FriendName;
                LevelLabel.Text = Rank.Level.ToString();
                ClassLabel.Text = GameScene.Game.FriendsBox.ClassType(Rank.Class);
                GuildLabel.Text = (Rank.GuildName == string.Empty) ? "暂无" : Rank.GuildName;

                NameLabel.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
                LevelLabel.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
                ClassLabel.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);

                RankChanged?.Invoke(this, EventArgs.Empty);
            }

            public bool Selected
            {
                get => _Selected;
                set
                {
                    if (_Selected == value) return;

                    bool oldValue = _Selected;
                    _Selected = value;

                    OnSelectedChanged(oldValue, value);
                }
            }
            private bool _Selected;

            public event EventHandler<EventArgs> SelectedChanged;
            /// <summary>
            /// Same two background colours as the other row types.
            /// </summary>
            public void OnSelectedChanged(bool oValue, bool nValue)
            {
                BackColour = Selected ? new Color(80 / 255F, 80 / 255F, 125 / 255F) : new Color(25 / 255F, 20 / 255F, 0);
                SelectedChanged?.Invoke(this, EventArgs.Empty);
            }
            #endregion

            /// <summary>
            /// Created in Awake and disposed by OnHeaderChanged on header rows.
            /// </summary>
            public DXButton BlockButton;
            public DXLabel NameLabel, LevelLabel, ClassLabel, GuildLabel;
            /// <summary>
            /// The row is 250x40 but holds a 680-wide bordered container, a plain DXControl rather
            /// than an image, that carries the labels; the button is added to the row itself.
            /// </summary>
            protected override void Awake()
            {
                base.Awake();

                name = "ApplyFriendsRow";
                Size = new Vector2Int(250, 40);

                // Border on and gold border colour give each line the same outline the header
                // panels use.
                var image = DXManager.InitObject<DXControl>();
                image.Parent = this;
                image.Size = new Vector2Int(680, 40);
                image.Border = true;
                image.BorderColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
                image.Location = new Vector2Int(0, 0);

                #region NameLabel
                NameLabel = DXManager.InitObject<DXLabel>();
                NameLabel.Parent = image;
                NameLabel.Location = new Vector2Int(22, 9);
                NameLabel.Size = new Vector2Int(56, 14);
                NameLabel.ForeColour = Color.white;
                NameLabel.DrawFormat = TextAnchor.MiddleCenter;
                NameLabel.IsControl = false;
                NameLabel.Outline = false;
                NameLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region LevelLabel
                LevelLabel = DXManager.InitObject<DXLabel>();
                LevelLabel.Parent = image;
                // Gaps of 150 then 120, the same as ApplyFriendsRow: Level at x 228 and Class at
                // 404.
                LevelLabel.Location = new Vector2Int(NameLabel.Location.x + NameLabel.Size.x + 150, NameLabel.Location.y);
                LevelLabel.Size = new Vector2Int(56, 14);
                LevelLabel.ForeColour = Color.white;
                LevelLabel.DrawFormat = TextAnchor.MiddleCenter;
                LevelLabel.IsControl = false;
                LevelLabel.Outline = false;
                LevelLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region ClassLabel
                ClassLabel = DXManager.InitObject<DXLabel>();
                ClassLabel.Parent = image;
                ClassLabel.Location = new Vector2Int(LevelLabel.Location.x + LevelLabel.Size.x + 120, LevelLabel.Location.y);
                ClassLabel.Size = new Vector2Int(56, 14);
                ClassLabel.ForeColour = Color.white;
                ClassLabel.DrawFormat = TextAnchor.MiddleCenter;
                ClassLabel.IsControl = false;
                ClassLabel.Outline = false;
                ClassLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region GuildLabel
                GuildLabel = DXManager.InitObject<DXLabel>();
                GuildLabel.Parent = image;
                GuildLabel.Location = new Vector2Int(ClassLabel.Location.x + ClassLabel.Size.x + 120, ClassLabel.Location.y);
                GuildLabel.Size = new Vector2Int(56, 14);
                GuildLabel.ForeColour = Color.white;
                GuildLabel.DrawFormat = TextAnchor.MiddleCenter;
                GuildLabel.IsControl = false;
                GuildLabel.Outline = false;
                GuildLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f), FontStyle.Normal);
                #endregion

                #region BlockButton
                BlockButton = DXManager.InitObject<DXButton>();
                BlockButton.Parent = this;
                BlockButton.Label.Text = "拉出黑名单";
                BlockButton.Location = new Vector2Int(GuildLabel.Location.x + GuildLabel.Size.x + 80, GuildLabel.Location.y);
                BlockButton.ButtonType = ButtonType.Default;
                // 100 wide, wider than the other 80-wide buttons, to fit its longer caption.
                BlockButton.Size = new Vector2Int(100, DXControl.SmallButtonHeight);
                // Opens a Yes/No box; only Yes sends C.DeleteBlack with the displayed name. The
                // row is not removed here; the list changes only when UpdateBlock runs again.
                BlockButton.MouseClick += (o, e) => 
                {
                    DXMessageBox ComboAttribute = DXManager.InitObject<DXMessageBox>();
                    ComboAttribute.message = "确定拉黑" + NameLabel.Text + "吗?";
                    ComboAttribute.caption = "拉出黑名单";
                    ComboAttribute.buttons = DXMessageBoxButtons.YesNo;
                    ComboAttribute.YesButton.MouseClick += (b, c) =>
                    {
                        CEnvir.Enqueue(new C.DeleteBlack { Name = NameLabel.Text });
                    };
                };
                #endregion
            }

            #region IsDisposed

            /// <summary>
            /// Child cleanup only when disposing is false, disposing each listed child still alive
            /// and nulling its field.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);

                if (!disposing)
                {
                    if (BlockButton != null)
                    {
                        if (!BlockButton.IsDisposed)
                            BlockButton.Dispose();

                        BlockButton = null;
                    }

                    if (NameLabel != null)
                    {
                        if (!NameLabel.IsDisposed)
                            NameLabel.Dispose();

                        NameLabel = null;
                    }

                    if (LevelLabel != null)
                    {
                        if (!LevelLabel.IsDisposed)
                            LevelLabel.Dispose();

                        LevelLabel = null;
                    }

                    if (ClassLabel != null)
                    {
                        if (!ClassLabel.IsDisposed)
                            ClassLabel.Dispose();

                        ClassLabel = null;
                    }
                }
            }
            #endregion
        }
        #endregion
    }
