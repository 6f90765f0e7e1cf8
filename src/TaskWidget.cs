/*
 * Keeps the scrollable list of quest entries. TaskNodes[0] is a template cloned for each new
 * quest, and entries are matched by quest index for update or removal. The scroll content height
 * is kept in width as the running sum of entry heights plus 10 per entry.
 */
using Client.Envir;
using Client.Scenes;
using DG.Tweening;
using Library.Network.ClientPackets;
using Library.SystemModels;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SingleInstance;

public class TaskWidget : MonoBehaviour
{
    public QuestData quest1;
    public ScrollRect scrollView;
    public List<TaskNode> TaskNodes = new List<TaskNode>();
    public List<Vector2Int> mapRote = new List<Vector2Int>();
    /// <summary>
    /// Running content height; it grows and shrinks by each entry's height plus 10.
    /// </summary>
    int width;
    /// <summary>
    /// Base entry size, taken from the template clone and read by TaskNode.Init.
    /// </summary>
    public float x;
    public float y;

    public void Init(MainQuest mainQuest)
    {
        // An existing entry with the same quest index is reinitialised instead of duplicated.
        TaskNode taskNode = TaskNodes.FirstOrDefault(x => x.QuestData?.Index == mainQuest.Index);
        if (taskNode == null)
        {
            TaskNode obj = Instantiate(TaskNodes[0].gameObject).GetComponent<TaskNode>();
            obj.name = Helpers.DeleteClone(obj.name);
            obj.transform.parent = TaskNodes[0].transform.parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            // Recorded before obj.Init, which sizes the entry from these values.
            x = obj.GetComponent<RectTransform>().sizeDelta.x;
            y = obj.GetComponent<RectTransform>().sizeDelta.y;
            obj.Init(new QuestData(mainQuest));
            obj.gameObject.SetActive(true);
            obj.name = "TaskNode" + mainQuest.Index;
            TaskNodes.Add(obj);

            // Uses the height after Init, so a taller entry adds base height plus 30, e.g. 60 + 20
            // + 10 = 90 for a 60-unit base.
            width += (int)obj.GetComponent<RectTransform>().sizeDelta.y + 10;
            scrollView.content.sizeDelta = new Vector2(0, width);
            return;
        }
        taskNode.Init(new QuestData(mainQuest));
    }

    public void Del(int index)
    {
        for (int i = 0; i < TaskNodes.Count; i++)
        {
            // Stops once one entry remains, so the template is never destroyed here.
            if (TaskNodes.Count == 1)
                return;
            long? ci = TaskNodes[i].QuestData?.Index;
            long Index = index;
            if (ci == Index)
            {
                // Subtracts the same height plus 10 that Init added.
                width -= (int)TaskNodes[i].GetComponent<RectTransform>().sizeDelta.y + 10;
                scrollView.content.sizeDelta = new Vector2(0, width);
                Destroy(TaskNodes[i].gameObject);
                TaskNodes.Remove(TaskNodes[i]);
            }
        }
    }
}
