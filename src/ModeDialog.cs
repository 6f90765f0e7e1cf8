/*
 * Builds a transparent 240x36 bar holding two icons and two toggle buttons, each of which shows or
 * hides a drop-down panel under its half of the bar. One panel lists five attack modes, and the
 * other lists five companion modes. Clicking an entry enqueues a ChangeAttackMode or ChangePetMode
 * packet through CEnvir.Enqueue and then hides the panel through GameScene.Game.ModeBox, so those
 * handlers act on the instance stored there. Selecting an entry only sends the request; nothing
 * here changes the text of the toggle buttons. Dispose releases every button and panel that is
 * held in a field.
 */
using Client.Controls;
using System;
using UnityEngine;
using Client.Envir;
using Client.UserModels;
using Library;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Client.Scenes;
using UnityEngine.UI;

public class ModeDIalog : DXWindow
{ 



    #region Properties
    /// <summary>
    /// Toggles the attack-mode panel; it is positioned over the left half of the bar.
    /// </summary>
    public DXButton AttackModeBtn;
    /// <summary>
    /// Toggles the companion-mode panel; it is positioned over the right half of the bar.
    /// </summary>
    public DXButton CompanionModeBtn;

    /// <summary>
    /// These are the two drop-down panels. They start hidden, and their entry buttons are parented
    /// to them, so hiding a panel hides all five of its entries.
    /// </summary>
    public DXControl attackMode, CompanionMode;
    public DXButton PeaceLabel, TeamLabel, GuildLabel, GoodEvilLabel, WholeLabel;
    public DXButton BothLabel, MoveLabel, AttackLabel, PvPLabel, NoneLabel;

    public DXImageControl People, Pet;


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
        get { return false; }
    }
    #endregion



    #region Methods
    protected override void Awake()
    {
        base.Awake();

        gameObject.name = "ModeDIalog";
        // Turns off the title, footer, top border and close button so that only the icons and mode
        // buttons show.
        HasTitle = false; HasFooter = false; HasTopBorder = false;
        TitleLabel.Visible = false; CloseButton.Visible = false;

        // Zero opacity plus alpha-zero colours leave the bar itself invisible, while its child
        // controls still draw.
        Opacity = 0F;
        BackColour = new Color(16 / 255f, 8 / 255f, 8 / 255f, 0f);
        ForeColour = new Color(16 / 255f, 8 / 255f, 8 / 255f, 0f);

        Movable = false;
        DrawTexture = true;
        // The 240 px width is split into two halves: an icon at x 0 with its button at 36, and an
        // icon at 114 with its button at 150.
        Size = new Vector2Int(240, 36);

        People = DXManager.InitObject<DXImageControl>();
        People.LibraryFile = Library.LibraryFile.DXC;
        People.Index = 170;
        People.Location = new Vector2Int(0, 0);
        People.Parent = this;

        Pet = DXManager.InitObject<DXImageControl>();
        Pet.LibraryFile = Library.LibraryFile.DXC;
        Pet.Index = 168;
        Pet.Location = new Vector2Int(114, 0);
        Pet.Parent = this;



        AttackModeBtn = DXManager.InitObject<DXButton>();
        AttackModeBtn.Parent = this;
        AttackModeBtn.Label.Text = "和平";
        AttackModeBtn.Label.Font = new Client.Controls.Font(CEnvir.font, CEnvir.FontSize(12));
        AttackModeBtn.LibraryFile = Library.LibraryFile.GameInter;
        AttackModeBtn.Index = 8125;
        AttackModeBtn.Location = new Vector2Int(36, 0);
        AttackModeBtn.Label.ForeColour = Color.white;


        // Flips the panel's visibility. SetAsLastSibling moves this dialog to the end of its
        // parent's children so that the panel, which hangs below the 36 px bar, draws over sibling
        // windows.
        AttackModeBtn.MouseClick += (o, e) =>
        {
            attackMode.Visible = !attackMode.Visible;
            this.transform.SetAsLastSibling();
        };


        CompanionModeBtn = DXManager.InitObject<DXButton>();
        CompanionModeBtn.Parent = this;
        CompanionModeBtn.Label.Text = "和平";
        CompanionModeBtn.Label.Font = new Client.Controls.Font(CEnvir.font, CEnvir.FontSize(12));
        CompanionModeBtn.LibraryFile = Library.LibraryFile.GameInter;
        CompanionModeBtn.Index = 8125;
        CompanionModeBtn.Location = new Vector2Int(150, 0);
        CompanionModeBtn.Label.ForeColour = Color.white;

        // The two toggles are independent, so both panels can be open at once; neither click
        // closes the other panel.
        CompanionModeBtn.MouseClick += (o, e) =>
        {
            CompanionMode.Visible = !CompanionMode.Visible;
            this.transform.SetAsLastSibling();
        };




        attackMode = DXManager.InitObject<DXControl>();
        attackMode.Parent = this;
        attackMode.Visible = false;
        // The panel starts 41 px down, which is 5 px below the 36 px bar, and 10 px to the left of
        // the bar. Its width is 240 / 2 + 1 = 121 and its height is 170.
        attackMode.Location = new Vector2Int(-10, 41);
        attackMode.Size = new Vector2Int(240 / 2 + 1, 170);


        // A RawImage at 30% alpha black gives the panel a translucent backing behind its entries.
        attackMode.gameObject.AddComponent<RawImage>().color = new Color(0f, 0f, 0f, 0.3f);

        PeaceLabel = DXManager.InitObject<DXButton>();
        PeaceLabel.Parent = attackMode;
        PeaceLabel.Visible = true;
        PeaceLabel.Label.DrawFormat = TextAnchor.MiddleCenter;
        PeaceLabel.Size = new Vector2Int(100, DXControl.DefaultHeight);
        PeaceLabel.Label.Text = "和平";
        PeaceLabel.ButtonType = ButtonType.Default;
        // The first entry sits at y = 0 - 2 = -2. Each later entry is placed 36 px below the
        // previous one, so the five tops fall at -2, 34, 70, 106 and 142 inside the 170 px panel.
        PeaceLabel.Location = new Vector2Int(10, 0 -2);
        PeaceLabel.Label.ForeColour = Color.white;
        PeaceLabel.MouseClick += (o, e) =>
        {
            // The mode is only requested from the server here. The panel is closed through
            // GameScene.Game.ModeBox rather than through this instance.
            CEnvir.Enqueue(new ChangeAttackMode { Mode = AttackMode.Peace });
            GameScene.Game.ModeBox.attackMode.Visible = false;
        };

        TeamLabel = DXManager.InitObject<DXButton>();
        TeamLabel.Label.Text = "组队";
        TeamLabel.Parent = attackMode;
        TeamLabel.Visible = true;
        TeamLabel.ButtonType = ButtonType.Default;
        TeamLabel.Label.DrawFormat = TextAnchor.MiddleCenter;
        TeamLabel.Size = new Vector2Int(PeaceLabel.Size.x, DXControl.DefaultHeight);
        // Each entry copies its size and position from the entry before it. Moving or resizing
        // PeaceLabel therefore shifts and resizes the whole chain.
        TeamLabel.Location = new Vector2Int(PeaceLabel.Location.x, PeaceLabel.Location.y + 36);
        TeamLabel.Label.ForeColour = Color.white;
        TeamLabel.MouseClick += (o, e) =>
        {
            CEnvir.Enqueue(new ChangeAttackMode { Mode = AttackMode.Team });
            GameScene.Game.ModeBox.attackMode.Visible = false;
        };

        GuildLabel = DXManager.InitObject<DXButton>();
        GuildLabel.Label.Text = "行会";
        GuildLabel.Parent = attackMode;
        GuildLabel.Visible = true;
        GuildLabel.ButtonType = ButtonType.Default;
        GuildLabel.Label.DrawFormat = TextAnchor.MiddleCenter;
        GuildLabel.Size = new Vector2Int(TeamLabel.Size.x, DXControl.DefaultHeight);
        GuildLabel.Location = new Vector2Int(TeamLabel.Location.x, TeamLabel.Location.y + 36);
        GuildLabel.Label.ForeColour = Color.white;
        GuildLabel.MouseClick += (o, e) =>
        {
            CEnvir.Enqueue(new ChangeAttackMode { Mode = AttackMode.Guild });
            GameScene.Game.ModeBox.attackMode.Visible = false;
        };

        GoodEvilLabel = DXManager.InitObject<DXButton>();
        GoodEvilLabel.Label.Text = "善恶";
        GoodEvilLabel.Size = new Vector2Int(GuildLabel.Size.x, DXControl.DefaultHeight);
        GoodEvilLabel.Parent = attackMode;
        GoodEvilLabel.Visible = true;
        GoodEvilLabel.ButtonType = ButtonType.Default;
        GoodEvilLabel.Label.DrawFormat = TextAnchor.MiddleCenter;
        GoodEvilLabel.Location = new Vector2Int(GuildLabel.Location.x, GuildLabel.Location.y + 36);
        GoodEvilLabel.Label.ForeColour = Color.white;
        GoodEvilLabel.MouseClick += (o, e) =>
        {
            CEnvir.Enqueue(new ChangeAttackMode { Mode = AttackMode.Good });
            GameScene.Game.ModeBox.attackMode.Visible = false;
        };

        WholeLabel = DXManager.InitObject<DXButton>();
        WholeLabel.Label.Text = "全体";
        WholeLabel.Size = new Vector2Int(GoodEvilLabel.Size.x, DXControl.DefaultHeight);
        WholeLabel.Parent = attackMode;
        WholeLabel.Visible = true;
        WholeLabel.ButtonType = ButtonType.Default;
        WholeLabel.Label.DrawFormat = TextAnchor.MiddleCenter;
        WholeLabel.Location = new Vector2Int(GoodEvilLabel.Location.x, GoodEvilLabel.Location.y + 36);
        WholeLabel.Label.ForeColour = Color.white;
        WholeLabel.MouseClick += (o, e) =>
        {
            CEnvir.Enqueue(new ChangeAttackMode { Mode = AttackMode.All });
            GameScene.Game.ModeBox.attackMode.Visible = false;
        };



        CompanionMode = DXManager.InitObject<DXControl>();
        CompanionMode.Parent = this;
        CompanionMode.Visible = false;
        // At x 125 the 121 px companion panel spans 125 to 246 in the bar's coordinates, so it
        // sits under the right-hand button at 150.
        CompanionMode.Location = new Vector2Int(125, 41);
        CompanionMode.Size = new Vector2Int(240 / 2 + 1, 170);

        // This gives the companion panel the same 30% black backing as the attack panel.
        CompanionMode.gameObject.AddComponent<RawImage>().color = new Color(0f, 0f, 0f, 0.3f);

        BothLabel = DXManager.InitObject<DXButton>();
        BothLabel.Label.Text = "移动,攻击";
        BothLabel.ButtonType = ButtonType.Default;
        BothLabel.Size = new Vector2Int(100, DXControl.DefaultHeight);
        BothLabel.Parent = CompanionMode;
        BothLabel.Visible = true;
        BothLabel.Label.DrawFormat = TextAnchor.MiddleCenter;
        // The companion entries use the same chain as the attack entries: tops at -2, 34, 70, 106
        // and 142, each 100 px wide.
        BothLabel.Location = new Vector2Int(10, 0 -2);
        BothLabel.Label.ForeColour = Color.white;
        BothLabel.MouseClick += (o, e) =>
        {
            // Like the attack entries, each companion entry sends one ChangePetMode value and
            // closes the panel held by GameScene.Game.ModeBox.
            CEnvir.Enqueue(new ChangePetMode { Mode = PetMode.Both });
            GameScene.Game.ModeBox.CompanionMode.Visible = false;
        };

        MoveLabel = DXManager.InitObject<DXButton>();
        MoveLabel.Label.Text = "移动";
        MoveLabel.ButtonType = ButtonType.Default;
        // MoveLabel and each later entry take their width from the entry above, so changing
        // BothLabel's 100 px width changes all five.
        MoveLabel.Size = new Vector2Int(BothLabel.Size.x, DXControl.DefaultHeight);
        MoveLabel.Parent = CompanionMode;
        MoveLabel.Visible = true;
        MoveLabel.Label.DrawFormat = TextAnchor.MiddleCenter;
        MoveLabel.Location = new Vector2Int(BothLabel.Location.x, BothLabel.Location.y + 36);
        MoveLabel.Label.ForeColour = Color.white;
        MoveLabel.MouseClick += (o, e) =>
        {
            CEnvir.Enqueue(new ChangePetMode { Mode = PetMode.MoveOnly });
            GameScene.Game.ModeBox.CompanionMode.Visible = false;
        };

        AttackLabel = DXManager.InitObject<DXButton>();
        AttackLabel.Label.Text = "攻击";
        AttackLabel.Size = new Vector2Int(MoveLabel.Size.x, DXControl.DefaultHeight);
        AttackLabel.Parent = CompanionMode;
        AttackLabel.Visible = true;
        AttackLabel.ButtonType = ButtonType.Default;
        AttackLabel.Label.DrawFormat = TextAnchor.MiddleCenter;
        AttackLabel.Location = new Vector2Int(MoveLabel.Location.x, MoveLabel.Location.y + 36);
        AttackLabel.Label.ForeColour = Color.white;
        AttackLabel.MouseClick += (o, e) =>
        {
            CEnvir.Enqueue(new ChangePetMode { Mode = PetMode.AttackOnly });
            GameScene.Game.ModeBox.CompanionMode.Visible = false;
        };

        PvPLabel = DXManager.InitObject<DXButton>();
        PvPLabel.Label.Text = "PvP";
        PvPLabel.ButtonType = ButtonType.Default;
        PvPLabel.Size = new Vector2Int(AttackLabel.Size.x, DXControl.DefaultHeight);
        PvPLabel.Parent = CompanionMode;
        PvPLabel.Visible = true;
        PvPLabel.Label.DrawFormat = TextAnchor.MiddleCenter;
        PvPLabel.Location = new Vector2Int(AttackLabel.Location.x, AttackLabel.Location.y + 36);
        PvPLabel.Label.ForeColour = Color.white;
        PvPLabel.MouseClick += (o, e) =>
        {
            CEnvir.Enqueue(new ChangePetMode { Mode = PetMode.PvP });
            GameScene.Game.ModeBox.CompanionMode.Visible = false;
        };

        NoneLabel = DXManager.InitObject<DXButton>();
        NoneLabel.Label.Text = "停止";
        NoneLabel.ButtonType = ButtonType.Default;
        NoneLabel.Size = new Vector2Int(PvPLabel.Size.x, DXControl.DefaultHeight);
        NoneLabel.Parent = CompanionMode;
        NoneLabel.Visible = true;
        NoneLabel.Label.DrawFormat = TextAnchor.MiddleCenter;
        NoneLabel.Location = new Vector2Int(PvPLabel.Location.x, PvPLabel.Location.y + 36);
        NoneLabel.Label.ForeColour = Color.white;
        NoneLabel.MouseClick += (o, e) =>
        {
            CEnvir.Enqueue(new ChangePetMode { Mode = PetMode.None });
            GameScene.Game.ModeBox.CompanionMode.Visible = false;
        };
    }
    /// <summary>
    /// Unity calls Start after Awake and before the first frame update, so ClearDrawEdges runs once
    /// the children above already exist.
    /// </summary>
    private void Start()
    {
        ClearDrawEdges();
    }
    /// <summary>
    /// The base class is disposed first, and then each held control is released. Every field is
    /// checked for null and for IsDisposed, so a control that was never created or is already
    /// disposed is skipped, and calling Dispose twice does no harm. Each field is set to null
    /// afterwards so this object keeps no references to released controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            if (AttackModeBtn != null)
            {
                if (!AttackModeBtn.IsDisposed)
                    AttackModeBtn.Dispose();
                AttackModeBtn = null;
            }

            if (CompanionModeBtn != null)
            {
                if (!CompanionModeBtn.IsDisposed)
                    CompanionModeBtn.Dispose();
                CompanionModeBtn = null;
            }

            // Both panels are disposed before their entry buttons. The IsDisposed checks on the
            // entries cover the case where disposing a panel has already disposed them.
            if (attackMode != null)
            {
                if (!attackMode.IsDisposed)
                    attackMode.Dispose();
                attackMode = null;
            }

            if (CompanionMode != null)
            {
                if (!CompanionMode.IsDisposed)
                    CompanionMode.Dispose();
                CompanionMode = null;
            }

            if (PeaceLabel != null)
            {
                if (!PeaceLabel.IsDisposed)
                    PeaceLabel.Dispose();
                PeaceLabel = null;
            }

            if (TeamLabel != null)
            {
                if (!TeamLabel.IsDisposed)
                    TeamLabel.Dispose();
                TeamLabel = null;
            }

            if (GuildLabel != null)
            {
                if (!GuildLabel.IsDisposed)
                    GuildLabel.Dispose();
                GuildLabel = null;
            }

            if (GoodEvilLabel != null)
            {
                if (!GoodEvilLabel.IsDisposed)
                    GoodEvilLabel.Dispose();
                GoodEvilLabel = null;
            }

            if (WholeLabel != null)
            {
                if (!WholeLabel.IsDisposed)
                    WholeLabel.Dispose();
                WholeLabel = null;
            }

            // The companion-panel entries are released in the same way as the attack-panel entries
            // above.
            if (BothLabel != null)
            {
                if (!BothLabel.IsDisposed)
                    BothLabel.Dispose();
                BothLabel = null;
            }

            if (MoveLabel != null)
            {
                if (!MoveLabel.IsDisposed)
                    MoveLabel.Dispose();
                MoveLabel = null;
            }

            if (AttackLabel != null)
            {
                if (!AttackLabel.IsDisposed)
                    AttackLabel.Dispose();
                AttackLabel = null;
            }

            if (PvPLabel != null)
            {
                if (!PvPLabel.IsDisposed)
                    PvPLabel.Dispose();
                PvPLabel = null;
            }

            if (NoneLabel != null)
            {
                if (!NoneLabel.IsDisposed)
                    NoneLabel.Dispose();
                NoneLabel = null;
            }

        }
    }
    #endregion
}
