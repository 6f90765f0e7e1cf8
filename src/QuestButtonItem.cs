/*
 * A button for one quest that keeps that quest's QuestData and shows its title. On click, it hands
 * the data to the action given to SetData.
 */
using Client.Envir;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XLua;

/// <summary>
/// 任务Item
/// </summary>
[Hotfix]
public class QuestButtonItem : MonoBehaviour {
    public Button myButton;
    public Text activityText;

    public QuestData QuestData;

    public void SetData(QuestData data, UnityAction<QuestData> _action) {
        QuestData = data;
        activityText.text = data.Title;
        // Clearing first stops a reused entry from also firing actions bound to earlier data.
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(() => { _action(data); });
    }
}
