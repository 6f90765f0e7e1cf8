/*
 * Hosts the joystick in a borderless, fully transparent, fixed 260 by 260 window. It loads the
 * Control prefab into itself, sizes the prefab to the window and keeps its ControlKey for later
 * disposal.
 */
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Client.UserModels;
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlKeyDialog : DXWindow
{

    public override WindowType Type { get { return WindowType.None; } }

    public override bool CustomSize => false;

    public override bool AutomaticVisiblity => true;

    public ControlKey controlKey;

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "ControlKeyDialog";
        HasTitle = false;
        HasFooter = false;
        HasTopBorder = false;
        TitleLabel.Visible = false;
        CloseButton.Visible = false;

        Opacity = 0;
        BackColour = new Color(16 / 255f, 8 / 255f, 8 / 255f, 0);
        ForeColour = new Color(16 / 255f, 8 / 255f, 8 / 255f, 0);
        Size = new Vector2Int(260, 260);
        Movable = false;
        DrawTexture = false;



        // The prefab is parented with zero local offset and stretched to the window size, so the
        // stick's touch area covers the whole window.
        GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/Control"));
        item.transform.SetParent(transform);
        item.transform.localPosition = Vector3.zero;
        RectTransform itemRect = item.GetComponent<RectTransform>();
        itemRect.sizeDelta = new Vector2(Size.x, Size.y);
        controlKey = item.GetComponent<ControlKey>();
    }

    void Start()
    {
        ClearDrawEdges();
    }



    public override void OnMouseDown(PointerEventData e)
    {
        base.OnMouseDown(e);
        // Brings the dialog above its siblings on every click.
        transform.SetAsLastSibling();
    }


    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The ControlKey component is destroyed only on explicit disposal.
        if (!disposing) return;
        Destroy(controlKey);
    }

}
