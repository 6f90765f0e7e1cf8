/*
 * Shows a full-screen help window that embeds a browser view. Each time the window becomes
 * visible, it loads a web-view prefab from Resources, places it inside the window below the title
 * area, and points it at a fixed help page. Hiding the window destroys that instance, so every
 * showing starts from the initial page again. Awake sets the look, the size and the close-button
 * placement, and OnVisibleChanged depends on those values being set first.
 */
using Client.Controls;
using System;
using UnityEngine;
using Client.Envir;
using Client.UserModels;
using Client.Utils;
using Library;

using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Vuplex.WebView;

public class HelpDialog : DXWindow
{
    #region Properties
    public CanvasWebViewPrefab WebView;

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
    #endregion
    private GameObject obj;

    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);

        if (Visible)
        {
            obj = Resources.Load("CanvasWebViewPrefab") as GameObject;
            WebView = Instantiate(obj).GetComponent<CanvasWebViewPrefab>();
            WebView.transform.SetParent(this.transform);
            // The view is inset 4 px on the left and right (width minus 8) and loses 39 px of
            // height for the title strip and bottom margin. For example, a 1280x720 window gives a
            // 1272x681 view.
            WebView.GetComponent<RectTransform>().sizeDelta = new Vector2(Size.x - 8, Size.y - 39);
            // The offset of 4 px in and 36 px down lines up with the 4 px side inset and sits
            // below the title strip.
            WebView.transform.localPosition = new Vector3(4, -36);
            WebView.InitialUrl = "https://help.example/help/index";

            if (CloseButton != null)
            {
                // The web view was just parented as the last child, so it would draw over the
                // close button. Moving the button to the end keeps it on top and clickable.
                CloseButton.transform.SetAsLastSibling();
            }

        }
        else if (WebView != null)
        {
            Destroy(WebView.gameObject);
            obj = null;
        }
    }
    #region Methods
    protected override void Awake()
    {
        base.Awake();

        TitleLabel.Text = "帮助";
        gameObject.name = "HelpDialog";
        Opacity = 0.7F;
        BackColour = new Color(16 / 255f, 8 / 255f, 8 / 255f);
        ForeColour = new Color(16 / 255f, 8 / 255f, 8 / 255f);
        Movable = false;
        DrawTexture = true;
        // The window matches the configured game size, so it covers the whole screen, and the
        // web-view size above is derived from it.
        Size = new Vector2Int(Config.GameSize.x, Config.GameSize.y);
        IsControl = false;

        CloseButton.FixedSize = true; //置否会使关闭按钮大小和窗口分离
        CloseButton.Size = new Vector2Int(48,48);
        CanChangeCloseBtnPos = true;//允许为关闭按钮改写位置 如果为False,默认右上角
        CloseButton.Location = new Vector2Int(DisplayArea.Width - CloseButton.Size.x, 0); //设置关闭按钮位置(右上角)

    }
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            Destroy(WebView);
        }
    }
    #endregion
}
