/*
 * Represents one quest entry in the task list. Init fills the type, title and detail labels from a
 * QuestData and sizes the entry, and the button listener registered in Awake acts on that stored
 * quest when clicked. A click on a talk quest asks for the quest's NPC dialogue. A click on a
 * travel or kill quest either starts cross-map auto-pathing from the current map's place in the
 * quest route or, when the current map is not on the route, enqueues a teleport to the route's
 * first point. The click also hands this node's quest and route list to the shared task widget and
 * map control, and the pointer handlers record right-button presses on the map control.
 */
using Client.Envir;
using Client.Models;
using static Client.Scenes.GameScene;
using Client.Scenes;
using Library.Network.ClientPackets;
using Library.SystemModels;
using SingleInstance;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TaskNode : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Button Button;
    public Text TaskType;
    public Text TaskName;
    public Text TaskDetails;
    public QuestData quest1;
    public QuestData QuestData;
    /// <summary>
    /// Route points of the current quest, rebuilt by Init; a click hands this same list instance to
    /// the task widget, so later Init calls change what the widget holds.
    /// </summary>
    public List<Vector2Int> mapRote=new List<Vector2Int>();
    /// <summary>
    /// Scratch list for one click: route points collected from the end of the route back to the
    /// entry on the player's current map.
    /// </summary>
    List<Vector2Int> points=new List<Vector2Int>();
    /// <summary>
    /// Route index of the entry whose map is the current map, or -1 when none matched.
    /// </summary>
    int rote = -1;

    void Awake() 
    {
        // The listener reads QuestData at click time, so Init must have run before the button is
        // used.
        Button.onClick.AddListener(() =>
        {
            // Every click first stops monster-kill guidance and auto attack.
            Game.GuideBox.IsSillMonster = false;
            Game.User.AutoAttack = false;
            // Quest types 2 to 5 only get a system chat refusal and return, so the shoe type at
            // the end is not set for them.
            switch (QuestData.QuestType)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                    Game.ReceiveChat("神舰任务、西沙任务、火影任务、神宫任务不允许传送!", Library.MessageType.System);
                    return;
                default:
                    switch (QuestData.Type)
                    {
                        case 1: // 对话
                            // During the guide, step 10 jumps to step 12 and moves the guide
                            // object back under the Bg object, using its stored position path
                            // without the last segment, e.g. "a/b/c" gives "a/b".
                            if (Game.GuideBox.IsGuide)
                            {
                                if (Game.GuideBox.Index == 10)
                                {
                                    string str = Game.GuideBox.StartGuide.data.Position.Substring(0, Game.GuideBox.StartGuide.data.Position.LastIndexOf('/'));
                                    Game.GuideBox.Index = 12;
                                    GameObject go = GameObject.Find("Bg");
                                    Game.GuideBox.StartGuide.ReductionParent(go.transform, str);
                                }
                            }
                            // Requests this quest's NPC dialogue by key and NPC object id.
                            CEnvir.Enqueue(new NPCButton { Key = QuestData.Key, ObjectID = QuestData.NpcID });
                            break;
                        case 2: // 寻路
                            rote = -1;
                            this.points.Clear();
                            Game.UITaskWidgetBox.TaskWidget.quest1 = QuestData;
                            Game.UITaskWidgetBox.TaskWidget.mapRote = mapRote;
                            // Walks the route backwards, collecting points until it reaches the
                            // entry on the current map. Example: route maps A, B, C while standing
                            // on B adds C then B, so rote is 1 and points is [C, B]. On a map not
                            // in the route, all points are added and rote stays -1.
                            for (int i = QuestData.MapRouteList.Count - 1; i >= 0; i--)
                            {
                                this.points.Add(new Vector2Int(QuestData.MapRouteList[i].X, QuestData.MapRouteList[i].Y));
                                if (Game.MapControl.MapInfo.FileName == QuestData.MapRouteList[i].Mapid)
                                {
                                    rote = i;
                                    break;
                                }
                            }
                            if (rote != -1)
                            {
                                // A new PathFinder is built for the current map before searching.
                                Game.MapControl.PathFinder = new PathFinder(Game.MapControl);
                                Game.MapControl.CrossMapLocation.Clear();
                                // Reverses points again so CrossMapLocation runs from the current
                                // map's entry to the route's end, e.g. [B, C]; the first walk
                                // targets CrossMapLocation[0].
                                for (int i = this.points.Count - 1; i >= 0; i--)
                                {
                                    Game.MapControl.CrossMapLocation.Add(this.points[i]);
                                }
                                List<Node> _tPath = Game.MapControl.PathFinder.FindPath(MapObject.User.CurrentLocation, Game.MapControl.CrossMapLocation[0]);
                                // With no walkable path, the auto-path flags are left as they were
                                // and the player is told to move or pick another spot.
                                if (_tPath == null || _tPath.Count == 0)
                                {
                                    Game.ReceiveChat("找不到合适的路径，请移动人物或点击地图新坐标重试.", Library.MessageType.Hint);
                                    return;
                                }

                                // These fields start auto-pathing across maps for this quest along
                                // the found path.
                                Game.MapControl.CurrentPath = _tPath;
                                Game.MapControl.AutoPath = true;
                                Game.MapControl.IsCrossMap = true;
                                Game.MapControl.quest = QuestData;
                            }
                            else
                            {
                                // If any route map is in this list, the click stops here without a
                                // teleport, and the NPC button and shoe type are left unchanged.
                                string[] blocks = 
                                {
                                 "D1401",
                                 "D1402",
                                 "D1403",
                                 "D1404",
                                 "D1405",
                                 "D1406"
                                };
                                for (int i = 0; i < QuestData.MapRouteList.Count; i++)
                                {
                                    if (blocks.Contains(QuestData.MapRouteList[i].Mapid))
                                    {
                                        return;
                                    }
                                }
                                // Off-route: asks for a teleport to the route's first point,
                                // converted by PointTurn.
                                CEnvir.Enqueue(new TeleportQuest
                                {
                                    Location = SingleInstance<Helpers>.instance.PointTurn(new Vector2Int(QuestData.MapRouteList[0].X, QuestData.MapRouteList[0].Y)),
                                    FileName = QuestData.MapRouteList[0].Mapid
                                });
                            }
                            // Reached only when neither early return was taken.
                            Game.MapControl.ShowNpcBtn = false;
                            break;
                        case 3: // 杀怪
                            Game.UITaskWidgetBox.TaskWidget.quest1 = QuestData;
                            Game.UITaskWidgetBox.TaskWidget.mapRote = mapRote;
                            rote = -1;
                            this.points.Clear();
                            for (int i = QuestData.MapRouteList.Count - 1; i >= 0; i--)
                            {
                                this.points.Add(new Vector2Int(QuestData.MapRouteList[i].X, QuestData.MapRouteList[i].Y));
                                if (Game.MapControl.MapInfo.FileName == QuestData.MapRouteList[i].Mapid)
                                {
                                    rote = i;
                                    break;
                                }
                            }
                            if (rote != -1)
                            {
                                Game.MapControl.PathFinder = new PathFinder(Game.MapControl);
                                Game.MapControl.CrossMapLocation.Clear();
                                for (int i = this.points.Count - 1; i >= 0; i--)
                                {
                                    Game.MapControl.CrossMapLocation.Add(this.points[i]);
                                }
                                List<Node> _tPath = Game.MapControl.PathFinder.FindPath(MapObject.User.CurrentLocation, Game.MapControl.CrossMapLocation[0]);
                                if (_tPath == null || _tPath.Count == 0)
                                {
                                    Game.ReceiveChat("找不到合适的路径，请移动人物或点击地图新坐标重试.", Library.MessageType.Hint);
                                    return;
                                }

                                Game.MapControl.CurrentPath = _tPath;
                                Game.MapControl.AutoPath = true;
                                Game.MapControl.IsCrossMap = true;
                                Game.MapControl.quest = QuestData;
                                // Unlike travel quests, kill quests drop the first waypoint right
                                // after the path to it is set, so only the later waypoints remain.
                                Game.MapControl.CrossMapLocation.RemoveAt(0);
                            }
                            else
                            {
                                // Off-route kill quests teleport to the first point with no
                                // blocked-map check.
                                CEnvir.Enqueue(new TeleportQuest
                                {
                                    Location = SingleInstance<Helpers>.instance.PointTurn(new Vector2Int(QuestData.MapRouteList[0].X, QuestData.MapRouteList[0].Y)),
                                    FileName = QuestData.MapRouteList[0].Mapid
                                }
                                );
                            }
                            break;
                    }
                    break;
            }
            // Runs for every click that did not return early.
            Game.BullionBox.XFShoesType = XFShoesType.Task;
        });
    }
    public void Init(QuestData questData)
    {
        this.QuestData = questData;
        // Cleared and refilled in place, so the widget keeps seeing the same list instance.
        mapRote.Clear();
        if (questData.MapRouteList!=null)
        {
            for (int i = 0; i < questData.MapRouteList.Count; i++)
            {
                mapRote.Add(new Vector2Int(questData.MapRouteList[i].X, questData.MapRouteList[i].Y));
            }
        }
        // 刷新显示
        TaskDetails.fontSize = 20;
        // Travel quests show fetch goals when present. Otherwise three titles get fixed text in a
        // smaller font, and any other title gets no text.
        if (questData.Type == 2)
        {
            if (questData.TaskFetchList!=null)
            {
                TaskDetails.text = Game.UITaskWidgetBox.GetTaskText(questData.TaskFetchList);
            }
            else if(questData.Title== "成长之路")
            {
                TaskDetails.text = "点击任务，进行对话，进入专属地图击杀怪物获得大量经验，升级到30级后自动退出.";
                TaskDetails.fontSize = 16;
            }
            else if (questData.Title == "实力晋升")
            {
                TaskDetails.text = "点击任务，进行对话，进入专属地图击杀怪物获得大量经验，升级到40级后自动退出.";
                TaskDetails.fontSize = 16;
            }
            else if (questData.Title == "主线完成")
            {
                TaskDetails.text = "所有主线已完成，你已经有实力去探索玛法大陆的秘密了.";
                TaskDetails.fontSize = 18;
            }
            else
            {
                TaskDetails.text = string.Empty;
            }
        }
        else if(questData.Type == 3)
        {
            // One specific quest index and monster id get a fixed hint. Other kill quests show
            // their kill goals unless fetch goals exist.
            if (questData.KillMonsterList != null&& questData.Index == 125 && questData.KillMonsterList[0].MonsterID == 210)
                TaskDetails.text = "击杀盔甲蚂蚁获得线索";
            else if (questData.TaskFetchList==null||questData.TaskFetchList.Count==0)
            {
              TaskDetails.text = Game.UITaskWidgetBox.GetTaskText(questData.KillMonsterList);
            }
            else
            {
                TaskDetails.text = Game.UITaskWidgetBox.GetTaskText(questData.TaskFetchList);
            }
        }
        else
        {
            TaskDetails.text = string.Empty;
        }
        // Detail text taller than 20 units makes the entry 20 units taller than the base size x,
        // y, which TaskWidget records from the template before calling Init.
        if (TaskDetails.preferredHeight<=20)
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(Game.UITaskWidgetBox.TaskWidget.x, Game.UITaskWidgetBox.TaskWidget.y );
        }
        else
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(Game.UITaskWidgetBox.TaskWidget.x, Game.UITaskWidgetBox.TaskWidget.y + 20);
        }

        TaskName.text = questData.Title;
        string type = string.Empty;
        // Quest types outside 1 to 6 leave the type label empty.
        switch (questData.QuestType)
        {
            case 1:
                type = "主线";
                break;
            case 2:
                type = "神舰";
                break;
            case 3:
                type = "西沙";
                break;
            case 4:
                type = "火影";
                break;
            case 5:
                type = "神宫";
                break;
            case 6:
                type = "日常";
                break;
        }
        TaskType.text = type;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Right-button presses over the entry are recorded on the map control.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (Game != null)
            {
                Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Game != null)
        {
            // Any release resets the map control's button to Middle, whichever button was pressed.
            Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }
}
