/*
 * Full-screen, transparent window that hosts the guide prefab and drives it by step number. Awake
 * instantiates the prefab and keeps its StartGuide component. Setting Index then looks up the
 * matching step in GuideManagers' list and asks StartGuide to show it, so GuideManagers.Init must
 * have filled that list first.
 */
using System;
using UnityEngine;
using Client.UserModels;
using Client.Controls;
using Client.Envir;

public sealed class GuideDialog : DXWindow
{
    public GameObject go;
    //強指引中
    public bool IsGuide = false;
    public bool IsSillMonster = false;//是否是史莱姆

    #region Properties

    public override WindowType Type { get { return WindowType.None; } }

    public override bool CustomSize { get { return true; } }

    public override bool AutomaticVisiblity { get { return true; } }

    public StartGuide StartGuide;

    private int _Index;
    public int Index
    {
        get { return _Index; }
        set
        {
            // Assigning the current value does nothing, so the same step cannot be shown again
            // this way.
            if (_Index == value) return;

            int old = _Index;
            _Index = value;
            OnIndexChanged(old, value);
        }
    }

    public event EventHandler<EventArgs> IndexChanged;
    public void OnIndexChanged(int oValue, int nValue)
    {
        if (IndexChanged != null)
            IndexChanged(this, EventArgs.Empty);
        if (this.StartGuide != null)
        {
            // Every entry is scanned without a break, so with duplicate indexes the last match
            // wins. With no match, data keeps the previous step.
            for(int a=0;a< GuideManagers.instance.GuideData.Count;a++)
            {
                if(GuideManagers.instance.GuideData[a].Index==Index)
                {
                    this.StartGuide.data = GuideManagers.instance.GuideData[a];
                }
            }
            if(Index==9)
            {
                // This flag is set only here and never cleared in this class, so once step 9 is
                // reached it stays true.
                IsSillMonster = true;
            }
            this.StartGuide.Guide();
        }
    }

    #endregion Properties

    #region Methods
    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "GuideDialog";
        HasTitle = false;
        HasFooter = false;
        HasTopBorder = false;
        TitleLabel.Visible = false;
        CloseButton.Visible = false;
        Opacity = 0F;
        // Alpha 0 in both colours, together with Opacity 0, keeps the window's own background and
        // text invisible.
        BackColour = new Color(0.0627451f, 0.03137255f, 0.03137255f, 0);
        ForeColour = new Color(0.0627451f, 0.03137255f, 0.03137255f, 0);
        Size = Config.GameSize;
        Movable = false;

        var asset = Resources.Load("Prefabs/Guide") as GameObject;
        go = GameObject.Instantiate(asset);
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        // The prefab is sized to the window, which was set to the game size above.
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(Size.x, Size.y);
        this.StartGuide = go.GetComponent<StartGuide>();
    }
    void Start()
    {
        this.ClearDrawEdges();
        this.DrawTexture = false;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            Destroy(this.StartGuide);
            this.StartGuide = null;
        }
    }
    #endregion
}
