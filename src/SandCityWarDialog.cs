/*
 * Builds a fixed-size window with two panels placed at the same offset, and only one of them is
 * shown at a time. The main panel holds the rule and join buttons, four name labels and nine
 * equipment images on three pooled transforms. The rules panel holds a heading, ten rule text
 * labels and a return button, with a scroll bar that shifts the text. Awake creates everything
 * once. RuleBtn_MouseClick switches to the rules panel and sizes the scroll bar, while
 * RetBtn_MouseClick and OnVisibleChanged restore the main panel. Dispose releases the DX controls
 * and clears their fields.
 */
using Client.Controls;
using Client.Envir;
using Client.UserModels;
using Library;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Size = UnityEngine.Vector2Int;
using Point = UnityEngine.Vector2Int;
using Font = Client.Controls.Font;

/// <summary>
/// 热血沙城界面
/// </summary>
public class SandCityWarDialog : DXWindow
{
    #region Properties

    /// <summary>
    /// RuleBtn and JoinBtn sit on the main panel and RetBtn on the rules panel. The two toggle
    /// methods flip them together, so the buttons on screen always belong to the visible panel.
    /// </summary>
    public DXButton RuleBtn, RetBtn, JoinBtn;
    /// <summary>
    /// Both panels are placed at (0, 30) inside the window, which is why every view switch hides
    /// one panel and shows the other.
    /// </summary>
    public DXControl control, SandCityControl;
    public DXLabel NameLabel1;
    public DXLabel NameLabel2;
    public DXLabel NameLabel3;
    public DXLabel NameLabel4;
    /// <summary>
    /// label is the rules heading, and the rest form heading/body pairs on the rules panel. Their
    /// base Y values (0, 25, 45, 85 … 285) are written in both Awake and UpdateLocations, so a
    /// change in one place must be repeated in the other.
    /// </summary>
    public DXLabel label, RuleLabel, RuleLabel2, SiegeTimeLabel1, SiegeTimeLabel2, RulesWarLabel1, RulesWarLabel2, WinningRule1, WinningRule2, RewardDescriptionLabel1, RewardDescriptionLabel2;
    public DXVScrollBar ScrollBar;
    /// <summary>
    /// Exhibition fills these, three per pooled transform: go1 holds the unnumbered images, go2 the
    /// "2" images and go3 the "3" images.
    /// </summary>
    private RawImage EquipRawImage, HelmetRawImage, ArmsRawImage, EquipRawImage2, EquipRawImage3, ArmsRawImage2, ArmsRawImage3, HelmetRawImage2,HelmetRawImage3;
    /// <summary>
    /// These are plain pooled GameObjects, not DX controls, so every view switch also toggles them
    /// explicitly with SetActive.
    /// </summary>
    private GameObject go1,go2,go3;
    public Transform transform1,transform2,transform3;
    /// <summary>
    /// Exhibition fills this from CEnvir.LibraryList. TryGetValue leaves it null when the Equip
    /// entry is absent.
    /// </summary>
    MirLibrary EquipLibrary;

    public override WindowType Type => WindowType.None;
    public override bool CustomSize => false;
    /// <summary>
    /// With automatic visibility off, the window is shown and hidden only by whoever owns it.
    /// </summary>
    public override bool AutomaticVisiblity => false;
    #endregion

    #region Methods
  
    /// <summary>
    /// OnVisibleChanged
    /// </summary>
    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        // The base handler runs first so the window's own visibility state is updated before the
        // children are reset.
        base.OnVisibleChanged(oValue, nValue);

        // Every field used below is assigned in Awake, so this check skips the reset if visibility
        // changes before Awake has built the controls. Otherwise each change, whether showing or
        // hiding, returns the window to the main panel.
        if (control != null)
        {
            // This block matches RetBtn_MouseClick step for step, so the two must be kept in step
            // when a control is added to either panel.
            RuleBtn.Visible = true;
            JoinBtn.Visible = true;
            RetBtn.Visible = false;
            
            NameLabel1.Visible = true;
            NameLabel2.Visible = true;
            NameLabel3.Visible = true;
            NameLabel4.Visible = true;
            
            label.Visible = false;
            ScrollBar.Visible = false;
            
            go1.SetActive(true);
            go2.SetActive(true);
            go3.SetActive(true);
            
            control.Visible = true;
            SandCityControl.Visible = false;

            SiegeTimeLabel1.Visible = false;
            SiegeTimeLabel2.Visible = false;
            RulesWarLabel1.Visible = false;
            RulesWarLabel2.Visible = false;
            WinningRule1.Visible = false;
            WinningRule2.Visible = false;
            RewardDescriptionLabel1.Visible = false;
            RewardDescriptionLabel2.Visible = false;
            RuleLabel.Visible = false;
            RuleLabel2.Visible = false;
        }
    }
  
    #endregion

    #region AwakeOverride

    protected override void Awake()
    {
        base.Awake();

        // This sets the Unity GameObject name of the window.
        name = "SandCityWarDialog";
        //设置窗体Size
        SetClientSize(new Size(500, 300));
        //设置窗体是否可以拖动
        Movable = false;
        //setting LabelTitle's text
        TitleLabel.Text = "热血沙城";

        // RectMask2D clips the panel's children to its rectangle, so anything placed outside
        // 513×311 is not drawn.
        control = DXManager.InitObject<DXControl>();
        control.Parent = this;
        control.Size = new Size(513, 311);
        control.Location = new Point(0, 30);
        control.gameObject.AddComponent<RectMask2D>();
        control.PassThrough = true;
        control.IsControl = false;

        // The rules panel is taller (345) than the main panel. RuleBtn_MouseClick uses this height
        // as the scroll bar's visible size.
        SandCityControl = DXManager.InitObject<DXControl>();
        SandCityControl.Parent = this;
        SandCityControl.Size = new Size(513, 345);
        SandCityControl.Location = new Point(0, 30);
        SandCityControl.gameObject.AddComponent<RectMask2D>();
        SandCityControl.PassThrough = true;
        SandCityControl.IsControl = false;
        SandCityControl.gameObject.name = "SandCityControl";

        RuleBtn = DXManager.InitObject<DXButton>();
        RuleBtn.Parent = control;
        RuleBtn.ButtonType = ButtonType.Default;
        RuleBtn.Size = new Size(70, DXControl.DefaultHeight);
        RuleBtn.Location = new Point(0, 0);
        RuleBtn.Label.Text = "参战规则";
        RuleBtn.MouseClick += RuleBtn_MouseClick;

       
        // RetBtn is drawn from a ProgUse image instead of a text label. It starts hidden because
        // the window opens on the main panel.
        RetBtn = DXManager.InitObject<DXButton>();
        RetBtn.Parent = SandCityControl;
        RetBtn.LibraryFile = LibraryFile.ProgUse;
        RetBtn.Index = 7830;
        RetBtn.ButtonType = ButtonType.Default;
        RetBtn.Size = new Size(70, DXControl.DefaultHeight);
        RetBtn.Location = new Point(0, 0);
        RetBtn.Visible = false;
        RetBtn.MouseClick += RetBtn_MouseClick;

        JoinBtn = DXManager.InitObject<DXButton>();
        JoinBtn.Label.Text = "进入战场";
        JoinBtn.ButtonType = ButtonType.Default;
        JoinBtn.Size = new Size(70, DXControl.DefaultHeight);
        JoinBtn.Location = new Point(222, 317);
        JoinBtn.Parent = control;
    

        // Three pooled transforms anchor the three equipment groups, and Exhibition later parents
        // the images to them. Moving each one to first sibling places it before the buttons and
        // labels in draw order, so the text renders on top of the images.
        go1 = PoolManager.Instance.Get(PoolManager.Instance.TransformObj);
        transform1 = go1.transform;
        transform1.SetParent(control.transform);
        transform1.localPosition = new Vector3(0, -42);
        transform1.SetAsFirstSibling();

        go2 = PoolManager.Instance.Get(PoolManager.Instance.TransformObj);
        transform2 = go2.transform;
        transform2.SetParent(control.transform);
        transform2.localPosition = new Vector3(45, 0);
        transform2.SetAsFirstSibling();

        go3 = PoolManager.Instance.Get(PoolManager.Instance.TransformObj);
        transform3 = go3.transform;
        transform3.SetParent(control.transform);
        transform3.localPosition = new Vector3(0, 0,0);
        transform3.SetAsFirstSibling();

        // The first three labels share one placeholder text and sit over the three image groups.
        // NameLabel4 shows the current owner guild in the top right corner.
        NameLabel1 = DXManager.InitObject<DXLabel>();
        NameLabel1.ForeColour = Color.white;
        NameLabel1.Text = "虚位以待";
        NameLabel1.Location = new Point(230, 14);
        NameLabel1.Parent = control;

        NameLabel2 = DXManager.InitObject<DXLabel>();
        NameLabel2.ForeColour = Color.white;
        NameLabel2.Text = "虚位以待";
        NameLabel2.Location = new Point(71, 97);
        NameLabel2.Parent = control;

        NameLabel3 = DXManager.InitObject<DXLabel>();
        NameLabel3.ForeColour = Color.white;
        NameLabel3.Text = "虚位以待";
        NameLabel3.Location = new Point(429, 97);
        NameLabel3.Parent = control;

        NameLabel4 = DXManager.InitObject<DXLabel>();
        NameLabel4.ForeColour = Color.white;
        NameLabel4.Text = "当前城主帮会：无";
        NameLabel4.Location = new Point(373, 9);
        NameLabel4.Parent = control;

        // This must run after transform1–3 exist, because Exhibition parents every image to them.
        Exhibition();

        // The scroll bar is a child of the window, not of a panel, so the toggle methods have to
        // show and hide it themselves.
        ScrollBar = DXManager.InitObject<DXVScrollBar>();
        ScrollBar.Parent = this;
        ScrollBar.Visible = false;
        ScrollBar.Size = new Size(14, ClientArea.Height - 1);
        ScrollBar.Location = new Point(490, 42);
        // Each scroll change repositions all rule labels through UpdateLocations.
        ScrollBar.ValueChanged += (o, e) => UpdateLocations();
        ScrollBar.Value = 0;
        // Wheel and drag events on the window and on every rule label (below) are forwarded to the
        // scroll bar, so scrolling works wherever the pointer rests on the text.
        MouseWheel += ScrollBar.DoMouseWheel;
        MouseDrag += ScrollBar.DoMouseDrag;

        label = DXManager.InitObject<DXLabel>();
        label.ForeColour = Color.white;
        label.Text = "攻城规则";
        label.Parent = SandCityControl;
        label.Visible = false;
        // The heading uses size 10 and the body labels size 8.
        label.Font = new Font(CEnvir.font, CEnvir.FontSize(10.0f));
        label.Location = new Point(224, 0);
        label.MouseWheel += ScrollBar.DoMouseWheel;
        label.MouseDrag += ScrollBar.DoMouseDrag;

        SiegeTimeLabel1 = DXManager.InitObject<DXLabel>();
        SiegeTimeLabel1.ForeColour = Color.white;
        SiegeTimeLabel1.Parent = SandCityControl;
        SiegeTimeLabel1.Visible = false;
        SiegeTimeLabel1.Font = new Font(CEnvir.font, CEnvir.FontSize(8.0f));
        SiegeTimeLabel1.Location = new Point(36, 25);
        SiegeTimeLabel1.MouseWheel += ScrollBar.DoMouseWheel;
        SiegeTimeLabel1.MouseDrag += ScrollBar.DoMouseDrag;
        SiegeTimeLabel1.Text = "攻城时间:";

        SiegeTimeLabel2 = DXManager.InitObject<DXLabel>();
        SiegeTimeLabel2.ForeColour = Color.white;
        SiegeTimeLabel2.Parent = SandCityControl;
        SiegeTimeLabel2.Visible = false;
        SiegeTimeLabel2.Font = new Font(CEnvir.font, CEnvir.FontSize(8.0f));
        SiegeTimeLabel2.Location = new Point(36, 45);
        SiegeTimeLabel2.MouseWheel += ScrollBar.DoMouseWheel;
        SiegeTimeLabel2.MouseDrag += ScrollBar.DoMouseDrag;
        SiegeTimeLabel2.Text = "开服第5天<color=red>20:00-20:30</color>开启沙城争夺战，之后每周六<color=red>20:00-20:30</color>开启\n沙城争夺战:";

        RulesWarLabel1 = DXManager.InitObject<DXLabel>();
        RulesWarLabel1.ForeColour = Color.white;
        RulesWarLabel1.Parent = SandCityControl;
        RulesWarLabel1.Visible = false;
        RulesWarLabel1.Font = new Font(CEnvir.font, CEnvir.FontSize(8.0f));
        RulesWarLabel1.Location = new Point(36, 85);
        RulesWarLabel1.MouseWheel += ScrollBar.DoMouseWheel;
        RulesWarLabel1.MouseDrag += ScrollBar.DoMouseDrag;
        RulesWarLabel1.Text = "参战规则:";

        RulesWarLabel2 = DXManager.InitObject<DXLabel>();
        RulesWarLabel2.ForeColour = Color.white;
        RulesWarLabel2.Parent = SandCityControl;
        RulesWarLabel2.Visible = false;
        RulesWarLabel2.Font = new Font(CEnvir.font, CEnvir.FontSize(8.0f));
        RulesWarLabel2.Location = new Point(36, 105);
        RulesWarLabel2.MouseWheel += ScrollBar.DoMouseWheel;
        RulesWarLabel2.MouseDrag += ScrollBar.DoMouseDrag;
        RulesWarLabel2.Text = "必须带有祖玛头像，才能申请攻城:";

        WinningRule1 = DXManager.InitObject<DXLabel>();
        WinningRule1.ForeColour = Color.white;
        WinningRule1.Parent = SandCityControl;
        WinningRule1.Visible = false;
        WinningRule1.Font = new Font(CEnvir.font, CEnvir.FontSize(8.0f));
        WinningRule1.Location = new Point(36, 145);
        WinningRule1.MouseWheel += ScrollBar.DoMouseWheel;
        WinningRule1.MouseDrag += ScrollBar.DoMouseDrag;
        WinningRule1.Text = "获胜规则:";

        WinningRule2 = DXManager.InitObject<DXLabel>();
        WinningRule2.ForeColour = Color.white;
        WinningRule2.Parent = SandCityControl;
        WinningRule2.Visible = false;
        WinningRule2.Font = new Font(CEnvir.font, CEnvir.FontSize(8.0f));
        WinningRule2.Location = new Point(36, 165);
        WinningRule2.MouseWheel += ScrollBar.DoMouseWheel;
        WinningRule2.MouseDrag += ScrollBar.DoMouseDrag;
        WinningRule2.Text = "连续占领旗帜到达20分钟或者活动正式结束时旗帜所在的帮派，将获得\n沙城争夺战的胜利:";

        RewardDescriptionLabel1 = DXManager.InitObject<DXLabel>();
        RewardDescriptionLabel1.ForeColour = Color.white;
        RewardDescriptionLabel1.Parent = SandCityControl;
        RewardDescriptionLabel1.Visible = false;
        RewardDescriptionLabel1.Font = new Font(CEnvir.font, CEnvir.FontSize(8.0f));
        RewardDescriptionLabel1.Location = new Point(36, 205);
        RewardDescriptionLabel1.MouseWheel += ScrollBar.DoMouseWheel;
        RewardDescriptionLabel1.MouseDrag += ScrollBar.DoMouseDrag;
        RewardDescriptionLabel1.Text = "奖励说明:";

        RewardDescriptionLabel2 = DXManager.InitObject<DXLabel>();
        RewardDescriptionLabel2.ForeColour = Color.white;
        RewardDescriptionLabel2.Parent = SandCityControl;
        RewardDescriptionLabel2.Visible = false;
        RewardDescriptionLabel2.Font = new Font(CEnvir.font, CEnvir.FontSize(8.0f));
        RewardDescriptionLabel2.Location = new Point(36, 225);
        RewardDescriptionLabel2.MouseWheel += ScrollBar.DoMouseWheel;
        RewardDescriptionLabel2.MouseDrag += ScrollBar.DoMouseDrag;
        RewardDescriptionLabel2.Text = "获得胜利的帮派成员将通过邮件发放沙城胜利奖励:";

        RuleLabel = DXManager.InitObject<DXLabel>();
        RuleLabel.ForeColour = Color.white;
        RuleLabel.Parent = SandCityControl;
        RuleLabel.Visible = false;
        RuleLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(8.0f));
        RuleLabel.Location = new Point(36, 265);
        RuleLabel.MouseWheel += ScrollBar.DoMouseWheel;
        RuleLabel.MouseDrag += ScrollBar.DoMouseDrag;
        RuleLabel.Text = "小贴士:";

        RuleLabel2 = DXManager.InitObject<DXLabel>();
        RuleLabel2.ForeColour = Color.white;
        RuleLabel2.Parent = SandCityControl;
        RuleLabel2.Visible = false;
        RuleLabel2.Font = new Font(CEnvir.font, CEnvir.FontSize(8.0f));
        RuleLabel2.Location = new Point(36, 285);
        RuleLabel2.MouseWheel += ScrollBar.DoMouseWheel;
        RuleLabel2.MouseDrag += ScrollBar.DoMouseDrag;
        RuleLabel2.Text = "可通过六面神石传送";
    }

    #endregion

    #region Override

    public override void OnMouseDown(PointerEventData e)
    {
        base.OnMouseDown(e);
        // Moving the window's transform to last sibling draws it above its siblings, so clicking
        // brings the window to the front.
        transform.SetAsLastSibling();
    }

    #endregion

    #region Methods

    /// <summary>
    /// UpdateLocations
    /// </summary>
    public void UpdateLocations()
    {
        // All labels shift by the same negative scroll value. For example, with Value 40 the
        // heading moves to y −40, SiegeTimeLabel1 to −15 and RuleLabel2 to 245.
        var d = -ScrollBar.Value;
        label.Location = new Point(224, d);
        SiegeTimeLabel1.Location = new Point(36, 25 + d);
        SiegeTimeLabel2.Location = new Point(36, 45 + d);
        RulesWarLabel1.Location = new Point(36, 85 + d);
        RulesWarLabel2.Location = new Point(36, 105 + d);
        WinningRule1.Location = new Point(36, 145 + d);
        WinningRule2.Location = new Point(36, 165 + d);
        RewardDescriptionLabel1.Location = new Point(36, 205 + d);
        RewardDescriptionLabel2.Location = new Point(36, 225 + d);
        RuleLabel.Location = new Point(36, 265 + d);
        RuleLabel2.Location = new Point(36, 285 + d);
    }
    /// <summary>
    /// RetBtn_MouseClick
    /// </summary>
    private void RetBtn_MouseClick(object sender, PointerEventData e)
    {
        // The steps match the reset in OnVisibleChanged: main panel, buttons, names and image
        // groups are shown, and the rules panel, its labels and the scroll bar are hidden.
        RuleBtn.Visible = true;
        JoinBtn.Visible = true;
        RetBtn.Visible = false;

        NameLabel1.Visible = true;
        NameLabel2.Visible = true;
        NameLabel3.Visible = true;
        NameLabel4.Visible = true;

        label.Visible = false;
        ScrollBar.Visible = false;
        go1.SetActive(true);
        go2.SetActive(true);
        go3.SetActive(true);
        control.Visible = true;
        SandCityControl.Visible = false;

        SiegeTimeLabel1.Visible = false;
        SiegeTimeLabel2.Visible = false;
        RulesWarLabel1.Visible = false;
        RulesWarLabel2.Visible = false;
        WinningRule1.Visible = false;
        WinningRule2.Visible = false;
        RewardDescriptionLabel1.Visible = false;
        RewardDescriptionLabel2.Visible = false;
        RuleLabel.Visible = false;
        RuleLabel2.Visible = false;
    }

    /// <summary>
    /// RuleBtn_MouseClick
    /// </summary>
    private void RuleBtn_MouseClick(object sender, PointerEventData e)
    {
        // The steps mirror RetBtn_MouseClick in reverse, and then the scroll range is recomputed
        // at the end.
        RuleBtn.Visible = false;
        JoinBtn.Visible = false;
        RetBtn.Visible = true;

        NameLabel1.Visible = false;
        NameLabel2.Visible = false;
        NameLabel3.Visible = false;
        NameLabel4.Visible = false;

        label.Visible = true;        
        ScrollBar.Visible = true;
        go1.SetActive(false);
        go2.SetActive(false);
        go3.SetActive(false);

        SiegeTimeLabel1.Visible = true;
        SiegeTimeLabel2.Visible = true;
        RulesWarLabel1.Visible = true;
        RulesWarLabel2.Visible = true;
        WinningRule1.Visible = true;
        WinningRule2.Visible = true;
        RewardDescriptionLabel1.Visible = true;
        RewardDescriptionLabel2.Visible = true;
        RuleLabel.Visible = true;
        RuleLabel2.Visible = true;

        control.Visible = false;
        SandCityControl.Visible = true;

        // The visible span equals the rules panel height, 345.
        ScrollBar.VisibleSize = SandCityControl.Size.y;
        // The sum telescopes to RuleLabel2.y − label.y + 40. Every label is shifted by the same
        // scroll offset, so the result does not depend on the current Value: with the base
        // positions it is 285 − 0 + 40 = 325.
        var h = RuleLabel2.Location.y - RuleLabel.Location.y + (RuleLabel.Location.y - RewardDescriptionLabel2.Location.y) + (RewardDescriptionLabel2.Location.y - RewardDescriptionLabel1.Location.y) + (RewardDescriptionLabel1.Location.y - WinningRule2.Location.y) + (WinningRule2.Location.y - WinningRule1.Location.y) + (WinningRule1.Location.y - RulesWarLabel2.Location.y) + (RulesWarLabel2.Location.y - RulesWarLabel1.Location.y) + (RulesWarLabel1.Location.y - SiegeTimeLabel2.Location.y) + (SiegeTimeLabel2.Location.y - SiegeTimeLabel1.Location.y) + (SiegeTimeLabel1.Location.y - label.Location.y) + 40;
        // The range is set only here, so it reflects the label positions at the moment the rules
        // page is opened.
        ScrollBar.MaxValue = h;
    }
    /// <summary>
    /// Creates the nine images on the first call. On later calls it updates the existing images
    /// instead of creating new ones, and then places them inside their groups.
    /// </summary>
    private void Exhibition()
    {
        // This is a precondition: the Equip library must be present in CEnvir.LibraryList, because
        // every call below goes through EquipLibrary.
        CEnvir.LibraryList.TryGetValue(LibraryFile.Equip, out EquipLibrary);
        // The create branch runs only when all nine images are null. Any mix of null and non-null
        // images falls through to the ChangeImage branch.
        if(EquipRawImage == null && EquipRawImage2 == null && EquipRawImage3 == null && HelmetRawImage == null && HelmetRawImage2 == null && HelmetRawImage3 == null && ArmsRawImage == null && ArmsRawImage2 == null && ArmsRawImage3 == null)
        {
            // Each group gets a body, a helmet and a weapon image. Only the first argument differs
            // between calls, and it matches the value passed to ChangeImage for the same field, so
            // both branches produce the same images.
            EquipRawImage = EquipLibrary.CreateRawImage(transform1, 983, 155, 235, Color.white);
            EquipRawImage2 = EquipLibrary.CreateRawImage(transform2, 1033, 155, 235, Color.white);
            EquipRawImage3 = EquipLibrary.CreateRawImage(transform3, 1003, 155, 235, Color.white);

            HelmetRawImage = EquipLibrary.CreateRawImage(transform1, 355, 155, 235, Color.white);
            HelmetRawImage2 = EquipLibrary.CreateRawImage(transform2, 376, 155, 235, Color.white);
            HelmetRawImage3 = EquipLibrary.CreateRawImage(transform3, 377, 155, 235, Color.white);

            ArmsRawImage = EquipLibrary.CreateRawImage(transform1,1078,155,235,Color.white);
            ArmsRawImage2 = EquipLibrary.CreateRawImage(transform2, 1087, 155, 235, Color.white);
            ArmsRawImage3 = EquipLibrary.CreateRawImage(transform3, 1064, 155, 235, Color.white);
        }
        else
        {
            EquipLibrary.ChangeImage(EquipRawImage, 983, 155, 235, Color.white);
            EquipLibrary.ChangeImage(EquipRawImage2, 1033, 155, 235, Color.white);
            EquipLibrary.ChangeImage(EquipRawImage3, 1003, 155, 235, Color.white);

            EquipLibrary.ChangeImage(HelmetRawImage, 355, 155, 235, Color.white);
            EquipLibrary.ChangeImage(HelmetRawImage2, 376, 155, 235, Color.white);
            EquipLibrary.ChangeImage(HelmetRawImage3, 377, 155, 235, Color.white);

            EquipLibrary.ChangeImage(ArmsRawImage, 1078, 155, 235, Color.white);
            EquipLibrary.ChangeImage(ArmsRawImage2, 1087, 155, 235, Color.white);
            EquipLibrary.ChangeImage(ArmsRawImage3, 1064, 155, 235, Color.white);
        }
        // Positions are applied only when all nine images exist. The coordinates are local to each
        // image's group transform.
        if(EquipRawImage != null && EquipRawImage2 != null && EquipRawImage3 != null && HelmetRawImage != null && HelmetRawImage2 != null && HelmetRawImage3 != null && ArmsRawImage != null && ArmsRawImage2 != null && ArmsRawImage3 != null)
        {
            EquipRawImage.transform.localPosition = new Vector3(209, -8);
            EquipRawImage2.transform.localPosition = new Vector3(8, -139);
            EquipRawImage3.transform.localPosition = new Vector3(411, -139);
            HelmetRawImage.transform.localPosition = new Vector3(246, 0);
            HelmetRawImage2.transform.localPosition = new Vector3(38, -128);
            HelmetRawImage3.transform.localPosition = new Vector3(443, -125);
            // Each helmet is moved to last sibling inside its own group, after the arms image that
            // was created later, so the helmet draws over the body and weapon. These three calls
            // act on different parents, so their order does not matter.
            HelmetRawImage2.transform.SetAsLastSibling();
            HelmetRawImage.transform.SetAsLastSibling();
            HelmetRawImage3.transform.SetAsLastSibling();
            ArmsRawImage.transform.localPosition = new Vector3(162, 72);
            ArmsRawImage3.transform.localPosition = new Vector3(370, -90);
            ArmsRawImage2.transform.localPosition = new Vector3(-24, -73);
        }
    }
    /// <summary>
    /// Disposal runs the base first, then releases each DX control that is not already disposed and
    /// clears the field. Cleared fields make the null check in OnVisibleChanged skip any later
    /// reset.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The child controls are released only on an explicit dispose, not on the finalizer path.
        if (!disposing) return;

        // Buttons and labels are released before their parent panels. RuleBtn and the name labels
        // go before control, and the rule labels go before SandCityControl.
        if (RuleBtn != null)
        {
            if (!RuleBtn.IsDisposed)
                RuleBtn.Dispose();
            RuleBtn = null;
        }
        if (RetBtn != null)
        {
            if (!RetBtn.IsDisposed)
                RetBtn.Dispose();
            RetBtn = null;
        }
        if (control != null)
        {
            if (!control.IsDisposed)
                control.Dispose();
            control = null;
        }
        if (NameLabel1 != null)
        {
            if (!NameLabel1.IsDisposed)
                NameLabel1.Dispose();
            NameLabel1 = null;
        }
        if (NameLabel2 != null)
        {
            if (!NameLabel2.IsDisposed)
                NameLabel2.Dispose();
            NameLabel2 = null;
        }
        if (NameLabel3 != null)
        {
            if (!NameLabel3.IsDisposed)
                NameLabel3.Dispose();
            NameLabel3 = null;
        }
        if (NameLabel4 != null)
        {
            if (!NameLabel4.IsDisposed)
                NameLabel4.Dispose();
            NameLabel4 = null;
        }
        if (RuleLabel != null)
        {
            if (!RuleLabel.IsDisposed)
                RuleLabel.Dispose();
            RuleLabel = null;
        }
        if (label != null)
        {
            if (!label.IsDisposed)
                label.Dispose();
            label = null;
        }
        if (RuleLabel2 != null)
        {
            if (!RuleLabel2.IsDisposed)
                RuleLabel2.Dispose();
            RuleLabel2 = null;
        }
        if (SiegeTimeLabel1 != null)
        {
            if (!SiegeTimeLabel1.IsDisposed)
                SiegeTimeLabel1.Dispose();
            SiegeTimeLabel1 = null;
        }
        if (SiegeTimeLabel2 != null)
        {
            if (!SiegeTimeLabel2.IsDisposed)
                SiegeTimeLabel2.Dispose();
            SiegeTimeLabel2 = null;
        }
        if (RulesWarLabel1 != null)
        {
            if (!RulesWarLabel1.IsDisposed)
                RulesWarLabel1.Dispose();
            RulesWarLabel1 = null;
        }
        if (RulesWarLabel2 != null)
        {
            if (!RulesWarLabel2.IsDisposed)
                RulesWarLabel2.Dispose();
            RulesWarLabel2 = null;
        }
        if (WinningRule1 != null)
        {
            if (!WinningRule1.IsDisposed)
                WinningRule1.Dispose();
            WinningRule1 = null;
        }
        if (WinningRule2 != null)
        {
            if (!WinningRule2.IsDisposed)
                WinningRule2.Dispose();
            WinningRule2 = null;
        }
        if (RewardDescriptionLabel1 != null)
        {
            if (!RewardDescriptionLabel1.IsDisposed)
                RewardDescriptionLabel1.Dispose();
            RewardDescriptionLabel1 = null;
        }
        if (RewardDescriptionLabel2 != null)
        {
            if (!RewardDescriptionLabel2.IsDisposed)
                RewardDescriptionLabel2.Dispose();
            RewardDescriptionLabel2 = null;
        }
        if (SandCityControl != null)
        {
            if (!SandCityControl.IsDisposed)
                SandCityControl.Dispose();
            SandCityControl = null;
        }
        if (JoinBtn != null)
        {
            if (!JoinBtn.IsDisposed)
                JoinBtn.Dispose();
            JoinBtn = null;
        }
        // The scroll bar is released last. Its handlers are attached to the window and the labels,
        // which have already been disposed at this point.
        if (ScrollBar != null)
        {
            if (!ScrollBar.IsDisposed)
                ScrollBar.Dispose();
            ScrollBar = null;
        }
    }
    #endregion
}
