/*
 * Shows the daily attendance prefab in a fixed, non-movable 704 by 436 window. Awake styles the
 * window, instantiates the DailyAttendance prefab from Resources under it and stores its
 * component, and Dispose destroys that instance. Clicking the window brings it in front of its
 * siblings.
 */
using Client.Controls;
using Client.Envir;
using Client.Scenes.Views;
using Client.UserModels;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class DailyAttendanceDialog : DXWindow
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
    /// 每日签到
    /// </summary>
    public DailyAttendance DailyAttendance;
    #region Methods

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "DailyAttendanceDialog";

        TitleLabel.Text = "每日签到";

        Opacity = 0.7F;
        BackColour = new Color(16.0f / 255, 8.0F / 255, 8.0F / 255);
        ForeColour = new Color(16.0f / 255, 8.0F / 255, 8.0F / 255);

        Movable = false;
        DrawTexture = true;

        Size = new Vector2Int(704, 436);
        IsControl = false;
        
        // Resources.Load finds the prefab by its path under a Resources folder. The instance is
        // made a child so it follows this window's transform.
        GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/DailyAttendance") as GameObject);
        go.transform.SetParent(transform);
        go.transform.localPosition = new Vector3(2, -33);
        DailyAttendance = go.GetComponent<DailyAttendance>();
    }

    public override void OnMouseDown(PointerEventData e)
    {
        base.OnMouseDown(e);
        transform.SetAsLastSibling();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Only on explicit disposal. This destroys the whole prefab GameObject, not just the
        // component, and then clears the field.
        if (disposing && (DailyAttendance != null))
        {
            GameObject.Destroy(DailyAttendance.gameObject);
            DailyAttendance = null;
        }
    }
    #endregion
}
