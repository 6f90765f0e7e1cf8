/*
 * Shows quests as buttons cloned from a template entry, along with the title and synopsis of the
 * quest last chosen. Init looks for the entry whose QuestData index matches the MainQuest. If none
 * matches, it clones one, binds CreateQuest as its click action and displays that quest. Entry 0
 * of questButtonItems is the hidden template and stays in the list. Del removes an entry by index,
 * and when only the template remains it swaps the list view for the Content object. The pointer
 * handlers record the mouse button in MapControl.MapButtons, and the start of a touch drops the
 * held MouseItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library;
using Library.SystemModels;
using SingleInstance;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class Quest : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public Text Name;
    public Text QuestContent;
    public GameObject Left;
    public GameObject Right;
    public GameObject Content;
    public GameObject Reward;
    MirLibrary library;
    public List<QuestButtonItem> questButtonItems = new List<QuestButtonItem>();
    public List<QuestrewardItem> questrewardItems = new List<QuestrewardItem>();

    /// <summary>
    /// 显示任务标题和简介
    /// </summary>
    public void CreateQuest(QuestData main) {
        // Init calls this directly, and it is also each entry's click action. Clicking an entry
        // therefore rewrites the title and synopsis from that entry's own QuestData.
        Name.text = main.Title;
        QuestContent.text = main.Synopsis;
        Reward.SetActive(false);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(MainQuest mainQuest) {
        CEnvir.LibraryList.TryGetValue(LibraryFile.Interface, out library);
        Left.SetActive(true);
        Right.SetActive(true);
        Content.SetActive(false);
        // Entry 0 is only a template for cloning, so it is kept hidden.
        questButtonItems[0].gameObject.SetActive(false);
        // Entries are matched by QuestData index. An entry whose QuestData is null never matches,
        // because of the ?. operator.
        QuestButtonItem questButtonItem = questButtonItems.FirstOrDefault(a => a.QuestData?.Index == mainQuest.Index);

        if(questButtonItem == null) {
            // The clone goes under the template's parent at zero local position and unit scale, so
            // it lays out like the template.
            var questItem = UnityEngine.Object.Instantiate(questButtonItems[0].gameObject).GetComponent<QuestButtonItem>();
            questItem.name = Helpers.DeleteClone(questItem.name);
            questItem.transform.parent = questButtonItems[0].transform.parent;
            questItem.transform.localPosition = Vector3.zero;
            questItem.transform.localScale = Vector3.one;
            questItem.SetData(new QuestData(mainQuest), CreateQuest);
            questItem.gameObject.SetActive(true);
            // The name carries the quest index; for example, index 7 gives QuestButtonItem7.
            questItem.gameObject.name = "QuestButtonItem" + mainQuest.Index;
            CreateQuest(new QuestData(mainQuest));
            questButtonItems.Add(questItem);
        }else {
            CreateQuest(new QuestData(mainQuest));
            // For an existing entry, SetData drops its old click listener before binding the
            // refreshed data.
            questButtonItem.SetData(new QuestData(mainQuest), CreateQuest);

        }
    }

    /// <summary>
    /// A Count of 1 means only the template is left. For example, with the template plus one quest,
    /// deleting that quest drops Count to 1 and shows Content. Any later call then returns at once.
    /// </summary>
    public void Del(int index) {
        for (int i = 0; i < questButtonItems.Count; i++) {
            if (questButtonItems.Count == 1) {
                Left.SetActive(false);
                Right.SetActive(false);
                Content.SetActive(true);
                return;
            } else if (questButtonItems[i].QuestData?.Index == index) {
                UnityEngine.Object.Destroy(questButtonItems[i].gameObject);
                questButtonItems.Remove(questButtonItems[i]);
                if (questButtonItems.Count == 1) {
                    Left.SetActive(false);
                    Right.SetActive(false);
                    Content.SetActive(true);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Only a right press is recorded. Any release, of any button, resets MapButtons to Middle.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        if (eventData.button == PointerEventData.InputButton.Right && GameScene.Game != null) {
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (GameScene.Game != null) {
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }

    /// <summary>
    /// Only the first touch's Began phase is checked. Starting a touch clears whatever item is held
    /// as MouseItem, such as the one a reward button sets.
    /// </summary>
    void Update() {
        if (Input.touchCount > 0) {
            var touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began) {
                if(GameScene.Game.MouseItem != null)
                    GameScene.Game.MouseItem = null;
            }
        }
    }
}
