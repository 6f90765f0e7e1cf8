/*
 * A transparent, fixed 614 by 35 window with no title, footer, border or close button that hosts a
 * ViewPaoma prefab. Disposing passes the ViewPaoma component to Destroy and clears the field.
 */
using Client.Controls;
using Client.Envir;
using System;
using UnityEngine;

public class ViewPaomaDialog : DXWindow
{
    public ViewPaoma ViewPaoma;
    public override Client.UserModels.WindowType Type
    {
        get { return Client.UserModels.WindowType.None; }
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
        gameObject.name = "ViewPaomaDialog";
        HasTitle = false;
        HasFooter = false;
        HasTopBorder = false;
        TitleLabel.Visible = false;
        Opacity = 0f;

        AllowResize = false;
        Movable = false;
        CloseButton.Visible = false;
        IsControl = false;
        GameObject uiTips = GameObject.Instantiate(Resources.Load("Prefabs/ViewPaoma") as GameObject);
        uiTips.transform.SetParent(transform);
        // Size is set first so the prefab's width can follow Size.x, giving 614 by 35.
        Size = new Vector2Int(614, 35);
        uiTips.GetComponent<RectTransform>().sizeDelta = new Vector2(Size.x, 35);
        ViewPaoma = uiTips.GetComponent<ViewPaoma>();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            // The null check and the reset below keep a second Dispose from calling Destroy again.
            if (ViewPaoma != null)
            {
                GameObject.Destroy(ViewPaoma);
                ViewPaoma = null;
            }
        }
    }
}
