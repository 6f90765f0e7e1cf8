/*
 * A transparent, fixed window with no title, footer, border or close button that hosts a
 * WeChatAttention prefab at its origin. Start calls ClearDrawEdges after Awake has configured the
 * window, and disposing passes the hosted component to Destroy and clears the field.
 */
using Client.Controls;
using Client.Envir;
using System;
using UnityEngine;

public class WeChatAttentionDialog : DXWindow
{
    public WeChatAttention weChatAttention;
    public override Client.UserModels.WindowType Type
    {
        get { return Client.UserModels.WindowType.None; }
    }

    public override bool CustomSize
    {
        // Returns true, unlike the other dialogs here, and Awake sets no Size.
        get { return true; }
    }

    public override bool AutomaticVisiblity
    {
        get { return true; }
    }

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "WeChatAttentionDialog";
        HasTitle = false;
        HasFooter = false;
        HasTopBorder = false;
        TitleLabel.Visible = false;
        Opacity = 0f;

        AllowResize = false;
        Movable = false;
        CloseButton.Visible = false;
        GameObject uiTips = GameObject.Instantiate(Resources.Load("Prefabs/WeChatAttention") as GameObject);
        uiTips.transform.SetParent(transform);
        uiTips.transform.localPosition = Vector3.zero;
        weChatAttention = uiTips.GetComponent<WeChatAttention>();
    }

    void Start()
    {
        // Unity runs Start after Awake, so the edges are cleared once the window is configured.
        ClearDrawEdges();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            if (weChatAttention != null)
            {
                GameObject.Destroy(weChatAttention);
                weChatAttention = null;
            }
        }
    }
}
