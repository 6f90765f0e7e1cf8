/*
 * A singleton that keeps a list of QuestData. Init rebuilds the list from the given MainQuests.
 * ChangeQuest updates the first entry with a matching index in place, or appends a new one.
 */
using System.Collections.Generic;
using System.Linq;
using Library.SystemModels;
using SingleInstance;
using XLua;

/// <summary>
/// 任务管理类
/// </summary>
[Hotfix]
public class QuestManager :  SingleInstance<QuestManager>
{

    private List<QuestData> m_questDatas = new List<QuestData>();

    public List<QuestData> MainQuestData => m_questDatas;


    public void Init(List<MainQuest> mains) {
        m_questDatas.Clear();
        for (int i = 0; i < mains.Count; i++) {
            m_questDatas.Add(new QuestData(mains[i]));
        }
    }

    public void ChangeQuest(MainQuest quest) {
        // An empty list gets the quest here. The lookup below then finds it, and ChangeState
        // reapplies the same data.
        if (m_questDatas.Count == 0) {
            m_questDatas.Add(new QuestData(quest));
        }

        QuestData questData = m_questDatas.FirstOrDefault(x => x.Index == quest.Index);
        if (questData != null) {
            questData.ChangeState(quest);
        }else {
            m_questDatas.Add(new QuestData(quest));
        }
    }
}
