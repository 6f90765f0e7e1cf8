/*
 * Shows a small, fixed, semi-transparent panel for another player: their level, name and a health
 * bar with "current / max" text, plus a pop-out menu of actions. Assigning Player goes through
 * OnPlayerChanged. That method hides the panel for a null target, a non-player object or the local
 * user's own object; otherwise it fills the labels and raises PlayerChanged. Awake builds every
 * child control. The health bar and its text are recomputed on each draw of the health background,
 * from GameScene.Game.DataDictionary entries keyed by the target's ObjectID. The menu buttons
 * enqueue Inspect, AddFriends and BlockAdd packets through CEnvir, and Dispose releases the child
 * controls and detaches all event subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Client.Controls;
using Library.Network.ServerPackets;
using Client.Envir;
using Client.Models;
using Client.Scenes;
using Library;
using Library.Network.ClientPackets;
using Client.UserModels;

/// <summary>
/// 玩家对话框交互逻辑类
/// </summary>
public class PlayerDialog : DXWindow
{
    public override WindowType Type => WindowType.None;
    public override bool CustomSize => false;
    public override bool AutomaticVisiblity => false;

    public DXLabel LevelLabel, NameLabel, HealthLabel;
    public DXImageControl IntegrationControl;
    public DXButton ExpandButton;
    public DXButton SeeButton;//查看
    public DXButton AddFriendsButton;//添加好友
    public DXButton AddBlockButton;//添加黑名单

    /// <summary>
    /// 角色相关业务信息
    /// </summary>
    private PlayerObject _Player;
    /// <summary>
    /// 角色相关业务信息
    /// </summary>
    public PlayerObject Player
    {
        get { return _Player; }
        set
        {
            // Assigning the object already held returns at once, so the labels are not rewritten
            // and PlayerChanged is not raised again for the same target.
            if (_Player == value) return;

            // The old value is captured before the field is overwritten so both can be passed on;
            // OnPlayerChanged itself reads the Player property and therefore sees the new target.
            PlayerObject oldValue = _Player;
            _Player = value;

            OnPlayerChanged(oldValue, value);
        }
    }
    /// <summary>
    /// 角色相关业务信息变更事件
    /// </summary>
    public event EventHandler<EventArgs> PlayerChanged;
    /// <summary>
    /// 角色相关业务信息变更过程
    /// </summary>
    /// <param name="oValue"></param>
    /// <param name="nValue"></param>
    public void OnPlayerChanged(PlayerObject oValue, PlayerObject nValue)
    {
        // A null target only hides the panel; the previous name and level text stay in the labels
        // until the next accepted target overwrites them.
        if (Player == null)
        {
            Visible = false;
            return;
        }

        // Non-player objects and the local user (matched by ObjectID) are rejected the same way,
        // and PlayerChanged is not raised for them.
        if (Player.Race != ObjectType.Player || Player.ObjectID == GameScene.Game.User.ObjectID)
        {
            Visible = false;
            return;
        }

        Visible = Player != null;
        NameLabel.Text = Player.Name;
        LevelLabel.Text = Player.Level.ToString();

        // The event fires only for an accepted target and only after the labels hold its name and
        // level.
        PlayerChanged?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// 加载时过程
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        name = "PlayerDialog";
        HasTitle = false;
        HasFooter = false;
        HasTopBorder = false;
        TitleLabel.Visible = false;
        CloseButton.Visible = false;
        Opacity = 0.3f;//不透明度
        Movable = false;
        // Panel is 186 by 54; all child locations below are relative to it, and with Movable false
        // it stays at (250, 50).
        Size = new Vector2Int(186, 54);
        Location = new Vector2Int(250, 50);

        // The level box spans x 5 to 36 and the name box starts at 41, leaving a 5-pixel gap; the
        // two boxes share the same y of 5 and height of 20.
        DXControl LevelBackground = DXManager.InitObject<DXControl>();//等级
        LevelBackground.Size = new Vector2Int(31, 20);
        LevelBackground.Location = new Vector2Int(5, 5);
        LevelBackground.Border = true;
        LevelBackground.BorderColour = new Color(0.7764706f, 0.6509804f, 0.3882353f);
        LevelBackground.BackColour = Color.black;
        LevelBackground.Parent = this;
        #region 背景
        LevelBackground.Opacity = 0.6f;
        LevelBackground.DrawTexture = true;
        LevelBackground.IsControl = false;
        #endregion
        LevelLabel = DXManager.InitObject<DXLabel>();
        LevelLabel.AutoSize = false;
        LevelLabel.Size = new Vector2Int(30, 18);
        LevelLabel.Location = new Vector2Int(0, 0);
        LevelLabel.Border = true;
        // Parented to its background box, so the label's (0, 0) location is the box's top-left
        // corner, not the panel's.
        LevelLabel.Parent = LevelBackground;
        LevelLabel.ForeColour = Color.white;
        LevelLabel.DrawFormat = TextAnchor.MiddleCenter;
        LevelLabel.IsControl = false;

        DXControl NameBackground = DXManager.InitObject<DXControl>();//名字
        NameBackground.Size = new Vector2Int(140, 20);
        NameBackground.Location = new Vector2Int(41, 5);
        NameBackground.Border = true;
        NameBackground.BorderColour = new Color(0.7764706f, 0.6509804f, 0.3882353f);
        NameBackground.BackColour = Color.black;
        NameBackground.Parent = this;
        #region 背景
        NameBackground.Opacity = 0.6f;
        NameBackground.DrawTexture = true;
        NameBackground.IsControl = false;
        #endregion
        NameLabel = DXManager.InitObject<DXLabel>();
        NameLabel.AutoSize = false;
        NameLabel.Size = new Vector2Int(139, 18);
        NameLabel.Location = new Vector2Int(0, 0);
        NameLabel.Border = true;
        NameLabel.Parent = NameBackground;
        NameLabel.ForeColour = Color.white;
        NameLabel.DrawFormat = TextAnchor.MiddleCenter;
        NameLabel.IsControl = false;

        DXControl HealthBackground = DXManager.InitObject<DXControl>();//血量
        HealthBackground.Size = new Vector2Int(121, 16);
        HealthBackground.Location = new Vector2Int(41, 32);
        HealthBackground.Border = true;
        HealthBackground.BorderColour = new Color(0.7764706f, 0.6509804f, 0.3882353f);
        HealthBackground.BackColour = Color.black;
        HealthBackground.Parent = this;
        #region 背景
        HealthBackground.Opacity = 0.6f;
        HealthBackground.DrawTexture = true;
        HealthBackground.IsControl = false;
        #endregion
        #region 血量图层
        // The fill is a plain Unity Image taken from the pool and placed under HealthBackground;
        // fillAmount 0 keeps it empty until a draw computes a percentage.
        Sprite HealthSprite = null;
        Image HealthImage = PoolManager.Instance.Get(PoolManager.Instance.TransformObj).AddComponent<Image>();
        HealthImage.type = Image.Type.Filled;
        // Horizontal fill with origin 0 grows from the left edge, so fillAmount maps directly to
        // the health fraction.
        HealthImage.fillMethod = Image.FillMethod.Horizontal;
        HealthImage.fillOrigin = 0;
        HealthImage.fillAmount = 0;
        HealthImage.transform.SetParent(HealthBackground.transform);
        HealthImage.transform.localPosition = Vector3.zero;
        // lib and data are captured by the draw handler and persist between draws; a null lib
        // means the bar sprite has not been loaded yet.
        MirLibrary lib = null;
        ClientObjectData data = null;
        HealthBackground.AfterDraw += (o, e) =>
        {
            // Without a target the bar and text are left exactly as they were on the last draw.
            if (Player == null) return;
            if (lib == null)
            {
                // If the ProgUse library is not in CEnvir.LibraryList yet, TryGetValue leaves lib
                // null and the handler returns, so loading is attempted again on the next draw.
                if (!CEnvir.LibraryList.TryGetValue(LibraryFile.ProgUse, out lib)) return;
                MirImage image = lib.CreateImage(5430, ImageType.Image);
                HealthSprite = Sprite.Create(image.Image, new UnityEngine.Rect(0, 0, image.Width, image.Height), new Vector2(0.5f, 0.5f));
                if (HealthSprite == null) return;
                HealthImage.sprite = HealthSprite;
                // SetNativeSize sizes the image to the sprite's pixel dimensions rather than to
                // the 121 by 16 background.
                HealthImage.SetNativeSize();
            }
            // Looked up again on every draw; a missing ObjectID sets data to null, which leaves
            // percent at 0 and empties the text.
            GameScene.Game.DataDictionary.TryGetValue(Player.ObjectID, out data);
            float percent = 0;
            // Health over MaxHealth is clamped to 0..1: 150 of 300 gives 0.5, and 350 of 300 gives
            // 1. A MaxHealth of 0 skips the division and keeps 0.
            if (data != null && data.MaxHealth > 0)
                percent = Math.Min(1, Math.Max(0, (float)data.Health / data.MaxHealth));
            // When the dictionary's Health plus the object's CurrentHP is zero or less, the text
            // shows 0 instead of the raw value; with Health -5, CurrentHP 0 and MaxHealth 300 it
            // reads "0 / 300".
            if (data != null && data.Health + Player.CurrentHP <= 0)
            {
                HealthLabel.Text = data == null ? string.Empty : string.Format("0 / {0}", data.MaxHealth);
            }
            else
            {
                HealthLabel.Text = data == null ? string.Empty : string.Format("{0} / {1}", data.Health, data.MaxHealth);
            }
            HealthImage.fillAmount = percent;
        };
        #endregion
        // Placed at (41, 30) with height 18, so it covers the health box at (41, 32) and its text
        // sits over the fill.
        HealthLabel = DXManager.InitObject<DXLabel>();
        HealthLabel.AutoSize = false;
        HealthLabel.Size = new Vector2Int(120, 18);
        HealthLabel.Location = new Vector2Int(41, 30);
        HealthLabel.Border = true;
        HealthLabel.Parent = this;
        HealthLabel.ForeColour = Color.white;
        HealthLabel.DrawFormat = TextAnchor.MiddleCenter;
        HealthLabel.IsControl = false;

        #region 玩家详情
        // Centred under the panel: (186 - 80) / 2 = 53 for x, and y 55 is just past the panel's
        // 54-pixel height. It starts hidden.
        IntegrationControl = DXManager.InitObject<DXImageControl>();
        IntegrationControl.Parent = this;
        IntegrationControl.Size = new Vector2Int(80, 120);
        IntegrationControl.Location = new Vector2Int((Size.x - IntegrationControl.Size.x) / 2, 55);
        IntegrationControl.Border = false;
        IntegrationControl.BorderColour = new Color(0.3882353f, 0.3254902f, 0.19607843f);
        IntegrationControl.LibraryFile = LibraryFile.ProgUse;
        IntegrationControl.Index = 7010;
        IntegrationControl.FixedSize = true;
        IntegrationControl.Visible = false;

        ExpandButton = DXManager.InitObject<DXButton>();
        ExpandButton.Parent = this;
        ExpandButton.Location = new Vector2Int(167, 34);
        ExpandButton.LibraryFile = LibraryFile.Interface;
        ExpandButton.Index = 46;
        // The menu's visibility is changed only here; OnPlayerChanged does not close it, so it
        // stays open when the target changes.
        ExpandButton.MouseClick += (o, e) =>
        {
            IntegrationControl.Visible = !IntegrationControl.Visible;
        };

        SeeButton = DXManager.InitObject<DXButton>();
        SeeButton.Parent = IntegrationControl;
        SeeButton.LibraryFile = LibraryFile.ProgUse;
        SeeButton.Index = 8125;
        SeeButton.ButtonType = ButtonType.Default;
        SeeButton.Size = new Vector2Int(70, 22);
        SeeButton.Label.Text = "查看";
        SeeButton.Visible = true;
        SeeButton.Label.Font = new Client.Controls.Font(CEnvir.font, CEnvir.FontSize(7f));
        SeeButton.FixedSize = true;
        // The three menu buttons sit at y 12, 34 and 56, each 22 below the last and 22 tall, so
        // they stack without gaps.
        SeeButton.Location = new Vector2Int(6, 12);
        SeeButton.MouseClick += (o, e) =>
        {
            // Sends the target's ObjectID cast to int, reading Player at click time.
            CEnvir.Enqueue(new Inspect() { Index = (int)Player.ObjectID });//查看
        };

        AddFriendsButton = DXManager.InitObject<DXButton>();
        AddFriendsButton.Parent = IntegrationControl;
        AddFriendsButton.LibraryFile = LibraryFile.ProgUse;
        AddFriendsButton.Index = 8125;
        AddFriendsButton.ButtonType = ButtonType.Default;
        AddFriendsButton.Size = new Vector2Int(70, 22);
        AddFriendsButton.Label.Text = "添加";
        AddFriendsButton.Visible = true;
        AddFriendsButton.Label.Font = new Client.Controls.Font(CEnvir.font, CEnvir.FontSize(7f));
        AddFriendsButton.FixedSize = true;
        AddFriendsButton.Location = new Vector2Int(6, SeeButton.Location.y + 22);
        AddFriendsButton.MouseClick += (o, e) =>
        {
            // The friend request uses the name currently shown in NameLabel, not Player.Name, so
            // it targets whoever was last displayed.
            CEnvir.Enqueue(new AddFriends() { Name = NameLabel.Text});//添加好友
        };

        AddBlockButton = DXManager.InitObject<DXButton>();
        AddBlockButton.Parent = IntegrationControl;
        AddBlockButton.LibraryFile = LibraryFile.ProgUse;
        AddBlockButton.Index = 8125;
        AddBlockButton.ButtonType = ButtonType.Default;
        AddBlockButton.Size = new Vector2Int(70, 22);
        AddBlockButton.Label.Text = "加入黑名单";
        AddBlockButton.Visible = true;
        AddBlockButton.Label.Font = new Client.Controls.Font(CEnvir.font, CEnvir.FontSize(7f));
        AddBlockButton.FixedSize = true;
        AddBlockButton.Location = new Vector2Int(6, AddFriendsButton.Location.y + 22);
        AddBlockButton.MouseClick += (o, e) =>
        {
            // Blocking needs confirmation: only the Yes button of this dialog sends BlockAdd, and
            // NameLabel is read when Yes is clicked, not when the dialog opens.
            DXMessageBox messageBox = DXManager.InitObject<DXMessageBox>();//询问
            messageBox.message = "确定把" + NameLabel.Text + "拉入黑名单吗?";
            messageBox.caption = "拉入黑名单";
            messageBox.buttons = DXMessageBoxButtons.YesNo;
            messageBox.YesButton.MouseClick += (a, c) =>
            {
                CEnvir.Enqueue(new BlockAdd() { Name = NameLabel.Text});//黑名单添加
            };
        };
        #endregion
    }
    protected override void Dispose(bool disposing)
    {
        // The base class is disposed first. After that, and only when disposing is true, each
        // child is disposed unless it already reports IsDisposed, then nulled so the field no
        // longer refers to it.
        base.Dispose(disposing);

        if (disposing)
        {
            _Player = null;
            // Setting the event to null detaches every subscriber, so the dialog no longer keeps
            // their handlers referenced.
            PlayerChanged = null;

            if (LevelLabel != null)
            {
                if (!LevelLabel.IsDisposed)
                    LevelLabel.Dispose();
                LevelLabel = null;
            }

            if (NameLabel != null)
            {
                if (!NameLabel.IsDisposed)
                    NameLabel.Dispose();
                NameLabel = null;
            }

            if (HealthLabel != null)
            {
                if (!HealthLabel.IsDisposed)
                    HealthLabel.Dispose();
                HealthLabel = null;
            }

            if (IntegrationControl != null)
            {
                if (!IntegrationControl.IsDisposed)
                    IntegrationControl.Dispose();
                IntegrationControl = null;
            }

            if (ExpandButton != null)
            {
                if (!ExpandButton.IsDisposed)
                    ExpandButton.Dispose();
                ExpandButton = null;
            }

            if (SeeButton != null)
            {
                if (!SeeButton.IsDisposed)
                    SeeButton.Dispose();
                SeeButton = null;
            }

            if (AddFriendsButton != null)
            {
                if (!AddFriendsButton.IsDisposed)
                    AddFriendsButton.Dispose();
                AddFriendsButton = null;
            }

            if (AddBlockButton != null)
            {
                if (!AddBlockButton.IsDisposed)
                    AddBlockButton.Dispose();
                AddBlockButton = null;
            }
        }
    }
}
