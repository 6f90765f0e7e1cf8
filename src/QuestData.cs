/*
 * Holds a client-side copy of one MainQuest and exposes it through read-only properties. The
 * constructor copies every field, including the index. ChangeState copies the same fields except
 * the index, so an instance keeps its identity while its stage, state, text and lists are
 * refreshed. Quest and QuestManager both build instances from a MainQuest.
 */
using System;
using System.Collections.Generic;
using Library.SystemModels;
using UnityEngine;
using XLua;

[Hotfix]
public class QuestData {
    /// <summary>
    /// Unlike the other fields, this one is public and writable, while Index only reads it.
    /// </summary>
    public uint m_index;
    byte m_stage;
    ushort m_Subclass;
    byte m_State;
    byte m_Type;
    string m_Title;
    string m_Synopsis;
    string m_Key;
    uint m_NpcID;
    int m_QuestType;
    List<MapRoute> m_MapRouteList;
    List<KillMonster> m_KillMonsterList;
    List<TaskFetch> m_TaskFetchList;
    List<Reward> m_RewardList;
    
    /// <summary>
    /// 任务类型
    /// </summary>
    public int QuestType => m_QuestType;

    /// <summary>
    /// 任务ID
    /// </summary>
    public uint Index => m_index;

    /// <summary>
    /// 任务阶段
    /// </summary>
    public byte stage => m_stage;
    
    /// <summary>
    /// 任务子项分类
    /// </summary>
    public ushort Subclass => m_Subclass;

    /// <summary>
    /// 任务是否接取
    /// </summary>
    public byte State => m_State;

    /// <summary>
    /// 任务类型
    /// </summary>
    public byte Type => m_Type;

    /// <summary>
    /// 任务标题
    /// </summary>
    public string Title => m_Title;

    /// <summary>
    /// 任务简介
    /// </summary>
    public string Synopsis => m_Synopsis;

    /// <summary>
    /// 任务关键字
    /// </summary>
    public string Key => m_Key;

    /// <summary>
    /// 任务NPCID
    /// </summary>
    public uint NpcID => m_NpcID;

    /// <summary>
    /// 任务路径
    /// </summary>
    public List<MapRoute> MapRouteList => m_MapRouteList;

    /// <summary>
    /// 杀怪清单
    /// </summary>
    public List<KillMonster> KillMonsterList => m_KillMonsterList;

    /// <summary>
    /// 任务物品列表
    /// </summary>
    public List<TaskFetch> TaskFetchList => m_TaskFetchList;

    /// <summary>
    /// 任务奖励
    /// </summary>
    public List<Reward> RewardList => m_RewardList;

    /// <summary>
    /// Copies the MainQuest fields one to one. A null argument throws on the first access.
    /// </summary>
    public QuestData(MainQuest main) {
        m_index = main.Index;
        m_stage = main.stage;
        m_Subclass = main.Subclass;
        m_State = main.State;
        m_Type = main.Type;
        m_Title = main.Title;
        m_Synopsis = main.Synopsis;
        m_Key = main.Key;
        m_NpcID = main.NpcID;
        // The four lists are shared references, not copies, so later changes to the MainQuest's
        // lists show through this object.
        m_MapRouteList = main.MapRouteList;
        m_KillMonsterList = main.KillMonsterList;
        m_TaskFetchList =  main.TaskFetchList;
        m_RewardList = main.RewardList;
        m_QuestType = main.QuestType;
    }
    
    /// <summary>
    /// m_index is left untouched, because callers such as QuestManager.ChangeQuest first find the
    /// instance by Index and then refresh it here.
    /// </summary>
    public void ChangeState(MainQuest main) {
        m_stage = main.stage;
        m_Subclass = main.Subclass;
        m_State = main.State;
        m_Type = main.Type;
        m_Title = main.Title;
        m_Synopsis = main.Synopsis;
        m_Key = main.Key;
        m_NpcID = main.NpcID;
        m_MapRouteList = main.MapRouteList;
        m_KillMonsterList = main.KillMonsterList;
        m_TaskFetchList =  main.TaskFetchList;
        m_RewardList = main.RewardList;
        m_QuestType = main.QuestType;
    }
}
