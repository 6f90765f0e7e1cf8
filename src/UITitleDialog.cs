/*
 * A fixed, 604 by 436 window at 0.7 opacity, titled 称号, that hosts a UITitle prefab. Every
 * visibility change, showing or hiding, calls InitRightContent on the hosted UITitle. Clicking
 * raises the window above its siblings, and disposing destroys the prefab's game object.
 */
using Client.Controls;
using Client.Envir;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UITitleDialog : DXWindow
{
    public UITitle uITitle;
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

    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);
        // uITitle is null until Awake loads the prefab and after Dispose clears it, so the call is
        // skipped then.
        if (uITitle != null)
        {
            uITitle.InitRightContent();
        }
    }

    protected override void Awake()
    {
        base.Awake();

        gameObject.name = "UITitleDialog";
        TitleLabel.Text = "称号";
        Opacity = 0.7f;
        BackColour = new Color(16f / 255f, 8f / 255f, 8f / 255f);
        ForeColour = new Color(16f / 255f, 8f / 255f, 8f / 255f);

        Movable = false;
        DrawTexture = true;
        Size = new Vector2Int(604, 436);
        IsControl = false;

        GameObject TitleObj = GameObject.Instantiate(Resources.Load("Prefabs/UITitle") as GameObject);
        TitleObj.transform.SetParent(transform);
        TitleObj.transform.localPosition = new Vector3(2f, -33f, 0f);
        uITitle = TitleObj.GetComponent<UITitle>();
    }

    public override void OnMouseDown(PointerEventData e)
    {
        base.OnMouseDown(e);
        // As the last sibling it is drawn after the others, so it appears on top.
        transform.SetAsLastSibling();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (uITitle != null)
            {
                // The whole instantiated game object is destroyed, and the field is cleared so
                // later visibility changes skip InitRightContent.
                GameObject.Destroy(uITitle.gameObject);
                uITitle = null;
            }
        }
    }
}
