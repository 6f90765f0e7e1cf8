/*
 * Hosts the Boss dungeon prefab (UIDungeon) in a fixed 704 by 461 window. Awake applies the window
 * style, instantiates the prefab from Resources under this window and keeps its Dungeon component,
 * and Dispose destroys that instance. Hiding the window also hides the game tooltip so it does not
 * stay on screen.
 */
using Client.Controls;
using Client.Envir;
using Client.Scenes.Views;
using Client.UserModels;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class DungeonDialog : DXWindow
{


    #region Properties

    public override WindowType Type
    {
        get
        {
            return WindowType.None;
        }
    }

    /// <summary>
    /// Returns true here, while the other dialogs in this set return false.
    /// </summary>
    public override bool CustomSize
    {
        get
        {
            return true;
        }
    }

    public override bool AutomaticVisiblity { get { return true; } }


    #endregion

    /// <summary>
    /// Boss副本
    /// </summary>
    public Dungeon dungeon;
    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);


        // Checks Visible after the base call. Only the hide transition closes the tooltip; showing
        // the window leaves it alone.
        if (!Visible && Client.Scenes.GameScene.Game.TipsBox != null)
            Client.Scenes.GameScene.Game.TipsBox.Visible = false;
    }
    #region Methods

    protected override void Awake()
    {
        base.Awake();

        gameObject.name = "DungeonDialog";

        TitleLabel.Text = "Boss副本";

        Opacity = 0.7F;
        BackColour = new Color(16.0f / 255, 8.0F / 255, 8.0F / 255);
        ForeColour = new Color(16.0f / 255, 8.0F / 255, 8.0F / 255);

        Movable = false;
        DrawTexture = true;

        Size = new Vector2Int(704, 461);
        IsControl = false;
        
        GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/UIDungeon") as GameObject);
        go.transform.SetParent(transform);
        go.transform.localPosition = new Vector3(2, -33);
        dungeon = go.GetComponent<Dungeon>();

    }


    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Only on explicit disposal. The prefab GameObject is destroyed and the field is cleared.
        if (disposing && (dungeon != null))
        {
            GameObject.Destroy(dungeon.gameObject);
            dungeon = null;
        }
    }
    #endregion
}
