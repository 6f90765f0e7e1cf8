/*
 * Puts a quest panel from the "Prefabs/Quest" resource inside a movable, titled 604 by 436 window.
 * Awake instantiates the prefab, parents it under the window and keeps its Quest component;
 * Dispose destroys that instance.
 */
using System;
using Client.Controls;
using Client.Models;
using Client.Scenes;
using Library;
using UnityEngine;
using UnityEngine.UI;
using Client.UserModels;
using Library.Network.ClientPackets;

/// <summary>
/// PK任务对话框交互逻辑类
/// </summary>
public class QuestTaskDialog : DXWindow
{
    /// <summary>
    /// 窗口类型
    /// </summary>
    public override WindowType Type => WindowType.None;
    public override bool CustomSize => true;
    public override bool AutomaticVisiblity => true;
    /// <summary>
    /// 绑定PK任务
    /// </summary>
    public Quest quest;
    protected override void Awake()
    {
        base.Awake();

        name = "QuestTaskDialog";
        TitleLabel.Text = "任务";
        Opacity = 0.7f;//不透明
        BackColour = new Color(0.0627451f, 0.03137255f, 0.03137255f);
        ForeColour = new Color(0.0627451f, 0.03137255f, 0.03137255f);
        Movable = true;
        DrawTexture = true;
        Size = new Vector2Int(604, 436);
        IsControl = false;

        // Loaded by path from a Resources folder and cloned; the offset (2, -33) moves it 2 right
        // and, since Unity's y axis points up, 33 down inside the window.
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/Quest") as GameObject);
        obj.transform.SetParent(this.transform);
        obj.transform.localPosition = new Vector3(2, -33, 0);
        quest = obj.GetComponent<Quest>();
    }
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Destroys the prefab's whole GameObject rather than just the Quest component, then clears
        // the field so a second dispose skips this block.
        if(disposing && quest != null)
        {
            GameObject.Destroy(quest.gameObject);
            quest = null;
        }
    }
}
