/*
 * Presents an honour list prefab in an invisible, fixed frame. It hides the game's shared tips box
 * whenever the window closes and brings the window to the front when clicked.
 */
using Client.Controls;
using Client.Scenes;
using Client.UserModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIHonourListDialog : DXWindow
{
    public override WindowType Type => WindowType.None;

    public override bool CustomSize => false;

    public override bool AutomaticVisiblity => true;

    public HonourList honourList;

    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);
        // Only on hide, so a tip left open over the list does not stay on screen after the list is
        // gone.
        if (!Visible)
        {
            // The tips box may not exist, so it is checked before being hidden.
            if (GameScene.Game.TipsBox != null)
            {
                GameScene.Game.TipsBox.Visible = false;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.name = "UIHonourListDialog";

        this.Movable = false;
        this.HasTitle = false;
        this.HasFooter = false;
        this.HasTopBorder = false;
        this.TitleLabel.Visible = false;
        this.CloseButton.Visible = false;
        this.DrawTexture = false;
        this.Opacity = 0f;
        this.Size = new Vector2Int(900, 480);

        var dialog = Object.Instantiate(Resources.Load("Prefabs/UIHonourList") as GameObject);
        dialog.transform.SetParent(this.transform);
        dialog.transform.localPosition = new Vector3(-190, 50, 0);
        honourList = dialog.GetComponent<HonourList>();
    }

    private void Start()
    {
        this.ClearDrawEdges();
    }

    public override void OnMouseDown(PointerEventData e)
    {
        base.OnMouseDown(e);
        // The last sibling is drawn on top, so a click raises this window over its siblings.
        this.transform.SetAsLastSibling();
    }


    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Destroys the prefab instance on a disposing call, then clears the field so this happens
        // once.
        if (disposing && honourList != null)
        {
            Object.Destroy(honourList.gameObject);
            honourList = null;
        }
    }
}
