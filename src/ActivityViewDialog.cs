/*
 * Sets up a fixed, non-movable 400x200 dialog with a pooled child transform that holds a
 * three-column grid of 64x64 cells. Awake sets the window's look and builds the grid container.
 * Unity places anything parented under m_tran through the grid.
 */
using Client;
using Client.Controls;
using Client.UserModels;
using UnityEngine;
using UnityEngine.UI;
using Vector2Int = UnityEngine.Vector2Int;

public class ActivityViewDialog : DXWindow
{
    public Transform m_tran;
    private GridLayoutGroup grid;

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

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "ActivityViewDialog";
        HasTitle = false;
        HasFooter = false;
        HasTopBorder = false;
        TitleLabel.Visible = false;
        CloseButton.Visible = true;
        Opacity = 0.7f;
        BackColour = new Color(16.0f / 255.0f, 8.0f / 255.0f, 8.0f / 255.0f, 150.0f / 255.0f);
        ForeColour = new Color(16.0f / 255.0f, 8.0f / 255.0f, 8.0f / 255.0f, 150.0f / 255.0f);
        Movable = false;
        DrawTexture = true;
        Size = new Vector2Int(400, 200);
        // The pooled object is parented to the dialog and sized to match it, so the grid fills the
        // dialog's area.
        m_tran = PoolManager.Instance.Get(PoolManager.Instance.TransformObj).transform;
        m_tran.SetParent(transform);
        m_tran.localPosition = Vector3.zero;
        m_tran.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 200);
        grid = m_tran.gameObject.AddComponent<GridLayoutGroup>();

        grid.padding = new RectOffset(0, 0, 30, 0);
        grid.cellSize = new Vector2(64, 64);
        // Three 64-wide columns with 90 spacing take 3*64+2*90 = 372 of the 400 width, and
        // UpperCenter alignment leaves 14 on each side.
        grid.spacing = new Vector2(90, 25);
        grid.startCorner = GridLayoutGroup.Corner.UpperLeft;
        grid.startAxis = GridLayoutGroup.Axis.Horizontal;
        grid.childAlignment = TextAnchor.UpperCenter;
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = 3;
    }

    private void Start()
    {
        // Start runs after Awake, so this call comes after the window settings above.
        ClearDrawEdges();
    }
}
