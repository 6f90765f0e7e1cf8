/*
 * Hosts the daily-activity prefab inside a fixed, non-movable game window. Awake sets the window
 * style, loads the DailyActivity prefab from Resources, parents it under this window and keeps its
 * DailyActivity component, and Dispose destroys that instance. Hiding the window also hides the
 * game tooltip, and any visibility change drops the item held on the mouse.
 */
using Client.Controls;
using Client.Envir;
using Client.Scenes.Views;
using Client.UserModels;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class DailyActivityDialog : DXWindow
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
    /// 每日活动
    /// </summary>
    public DailyActivity dailyActivity;
    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);


        if (!Visible && Client.Scenes.GameScene.Game.TipsBox != null)
            Client.Scenes.GameScene.Game.TipsBox.Visible = false;

        // Runs on both show and hide, so opening or closing the window clears MouseItem.
        if (Client.Scenes.GameScene.Game.MouseItem != null)
            Client.Scenes.GameScene.Game.MouseItem = null;
    }
    #region Methods

    protected override void Awake()
    {
        base.Awake();

        gameObject.name = "DailyActivityDialog";

        TitleLabel.Text = "每日活动";

        Opacity = 0.7F;
        // Channel values are divided by 255 because Unity's Color takes components from 0 to 1.
        BackColour = new Color(16.0f / 255, 8.0F / 255, 8.0F / 255);
        ForeColour = new Color(16.0f / 255, 8.0F / 255, 8.0F / 255);

        Movable = false;
        DrawTexture = true;

        Size = new Vector2Int(704, 436);
        IsControl = false;
        
        GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/DailyActivity") as GameObject);
        go.transform.SetParent(transform);
        // Set after parenting, so (2, -33) is an offset from this window's own position.
        go.transform.localPosition = new Vector3(2, -33);
        dailyActivity = go.GetComponent<DailyActivity>();
    }

    public override void OnMouseDown(PointerEventData e)
    {
        base.OnMouseDown(e);
        // Moving the transform to the last sibling makes Unity UI draw this window above its
        // siblings once it is clicked.
        transform.SetAsLastSibling();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && (dailyActivity != null))
        {
            GameObject.Destroy(dailyActivity.gameObject);
            dailyActivity = null;
        }
    }
    #endregion
}
