/*
 * Hosts the task tracker prefab in an invisible, fixed window and formats quest progress into
 * display text. The two GetTaskText overloads turn kill and fetch objectives into lines by looking
 * up names in the global monster and item tables. Disposing the window also empties the quest
 * manager singleton's main quest data.
 */
using Client.Controls;
using Client.UserModels;
using Library;
using Library.SystemModels;
using SingleInstance;
using System.Collections.Generic;
using UnityEngine;

public class UITaskWidgetDialog : DXWindow
{
    public override WindowType Type => WindowType.None;

    public override bool CustomSize => true;

    public override bool AutomaticVisiblity => true;

    public TaskWidget TaskWidget;

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.name = "UITaskWidget";
        this.HasTitle = false;
        this.HasFooter = false;
        this.HasTopBorder = false;
        this.TitleLabel.Visible = false;
        this.Opacity = 0f;
        this.AllowResize = false;
        this.Movable = false;
        this.CloseButton.Visible = false;
        var dialog = Object.Instantiate(Resources.Load("Prefabs/TaskWidget") as GameObject);
        dialog.transform.SetParent(this.transform);
        dialog.transform.localPosition = Vector3.zero;
        TaskWidget = dialog.GetComponent<TaskWidget>();
    }
    private void Start()
    {
        this.ClearDrawEdges();
    }
    /// <summary>
    /// Scans the whole monster table for each kill entry. A MonsterID matching no Index adds
    /// nothing, one matching several entries adds a line per match, and an empty list returns an
    /// empty string. E.g. kills of monsters 5 and 9 give two lines joined by one newline, with none
    /// leading.
    /// </summary>
    public string GetTaskText(List<KillMonster> kills)
    {
        var monsterInfo = Globals.MonsterInfoList;
        string chars = string.Empty;
        foreach (KillMonster k in kills)
        {
            foreach (var m in monsterInfo)
            {
                // Placeholders take the required count, the monster name, then the current
                // progress.
                if (k.MonsterID == m.Index)
                    chars += (chars.Length > 0 ? "\n" : string.Empty) + string.Format("杀{0}个{1},当前为{2}个", k.sum, m.MonsterName, k.FulfilAmount);
            }
        }
        return chars;
    }
    /// <summary>
    /// Same scan and joining as the kill overload, matching ItemID against each item's Index.
    /// </summary>
    public string GetTaskText(List<TaskFetch> fetches)
    {
        string chars = string.Empty;
        var itemInfo = Globals.ItemInfoList;
        foreach (TaskFetch f in fetches)
        {
            foreach (var m in itemInfo)
            {
                if (f.ItemID == m.Index)
                    chars += (chars.Length > 0 ? "\n" : string.Empty) + string.Format("获取{0}个{1},当前为{2}个", f.sum, m.ItemName, f.FulfilAmount);
            }
        }
        return chars;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && TaskWidget != null)
        {
            Object.Destroy(TaskWidget.gameObject);
            // Quest data is cleared only on a disposing call that still finds the widget, so it is
            // dropped together with the widget that shows it.
            SingleInstance<QuestManager>.instance.MainQuestData.Clear();
            TaskWidget = null;
        }
    }
}
