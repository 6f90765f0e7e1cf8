/*
 * Shows the DayQuota prefab with the window's own frame turned off: no title, footer, top border,
 * close button or texture, and zero opacity, so only the prefab's visuals appear. The prefab is
 * loaded from Resources, parented here at offset (-15, 3), and its DayQuota component is stored.
 */
using Client.Controls;
using Client.Envir;
using Client.Scenes.Views;
using Client.UserModels;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class DayQuotaDialog : DXWindow
{

    #region Properties

    public override WindowType Type
    {
        get { return WindowType.None; }
    }

    public override bool CustomSize
    {
        get { return false; }
    }

    public override bool AutomaticVisiblity { get { return true; } }

    #endregion
    /// <summary>
    /// 每日额度
    /// </summary>
    public DayQuota DayQuota;
    #region Methods

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "DayQuotaDialog";
        Movable = false;
        HasTitle = false;
        HasFooter = false;
        HasTopBorder = false;
        TitleLabel.Visible = false;
        // With the close button hidden, this window has no close control of its own.
        CloseButton.Visible = false;
        DrawTexture = false;
        Opacity = 0;

        Size = new Vector2Int(600, 440);

        GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/DayQuota") as GameObject);
        go.transform.SetParent(transform);
        go.transform.localPosition = new Vector3(-15, 3);
        DayQuota = go.GetComponent<DayQuota>();
    }
    #endregion
}
