/*
 * Keeps the client's titles grouped by title Type in a shared singleton, together with the worn
 * title and the one picked in the title panel. Init fills the groups from TitleInfo records and
 * drops class-specific IDs that do not match PlayerClass, so PlayerClass must be set first.
 * ChangeTitleState, GetWearTitle and GetNewTitle search every group by ID. They update a title's
 * state, set wearTitle, or announce a new title with a message box whose button requests wearing
 * it. The icon and frame lookups scan Globals.TitleInfoList instead, so they also answer for
 * titles that Init filtered out.
 */
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library;
using Library.Network.ClientPackets;
using Library.SystemModels;
using SingleInstance;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
//自动生成by Hotfix工具
public class TitleDataManager : SingleInstance<TitleDataManager>
{
    /// <summary>
    /// Keyed by TitleInfo.Type. Each list holds the TitleData built for that type, in the order
    /// Init met the records.
    /// </summary>
    private Dictionary<int, List<TitleData>> m_titleDatas;

    /// <summary>
    /// Filled by Init and read by UITitle to build one type header per key.
    /// </summary>
    public Dictionary<int, List<TitleData>> titleDatas
    {
        get
        {
            if (__Hotfix0_get_titleDatas != null)
            {
                return __Hotfix0_get_titleDatas.__Gen_Delegate_Imp140(this);
            }
            return this.m_titleDatas;
        }
    }
    private static XLua.DelegateBridge __Hotfix0_get_titleDatas;
    private TitleData m_wearTitle;

    /// <summary>
    /// Set by GetWearTitle. Null means no title is worn, and UITitle then hides the worn-title
    /// side.
    /// </summary>
    public TitleData wearTitle
    {
        get
        {
            if (__Hotfix0_get_wearTitle != null)
            {
                return __Hotfix0_get_wearTitle.__Gen_Delegate_Imp141(this);
            }
            return m_wearTitle;
        }
        set
        {
            if (__Hotfix0_set_wearTitle != null)
            {
                __Hotfix0_set_wearTitle.__Gen_Delegate_Imp20(this, value);
                return;
            }
            m_wearTitle = value;
        }
    }
    private static XLua.DelegateBridge __Hotfix0_get_wearTitle;
    private static XLua.DelegateBridge __Hotfix0_set_wearTitle;
    private TitleData m_choiseTitle;

    /// <summary>
    /// Cleared by UITitle.InitRightContent and read by ChangeChoiseTitle and UpBtnClick.
    /// </summary>
    public TitleData choiseTitle
    {
        get
        {
            if (__Hotfix0_get_choiseTitle != null)
            {
                return __Hotfix0_get_choiseTitle.__Gen_Delegate_Imp141(this);
            }
            return m_choiseTitle;
        }
        set
        {
            if (__Hotfix0_set_choiseTitle != null)
            {
                __Hotfix0_set_choiseTitle.__Gen_Delegate_Imp20(this, value);
                return;
            }
            m_choiseTitle = value;
        }
    }
    private static XLua.DelegateBridge __Hotfix0_get_choiseTitle;
    private static XLua.DelegateBridge __Hotfix0_set_choiseTitle;
    private Library.MirClass playerClass;

    /// <summary>
    /// Controls the filtering in Init. Changing it has no effect on titleDatas until Init runs
    /// again.
    /// </summary>
    public Library.MirClass PlayerClass
    {
        get
        {
            if (__Hotfix0_get_PlayerClass != null)
            {
                return __Hotfix0_get_PlayerClass.__Gen_Delegate_Imp26(this);
            }
            return playerClass;
        }
        set
        {
            if (__Hotfix0_set_PlayerClass != null)
            {
                __Hotfix0_set_PlayerClass.__Gen_Delegate_Imp27(this, value);
                return;
            }
            playerClass = value;
        }
    }
    private static XLua.DelegateBridge __Hotfix0_get_PlayerClass;
    private static XLua.DelegateBridge __Hotfix0_set_PlayerClass;
    public TitleDataManager()
    {
        // The dictionary is created before the constructor bridge runs, so a constructor bridge
        // already sees an empty dictionary.
        this.m_titleDatas = new Dictionary<int, List<TitleData>>();
        if (_c__Hotfix0_ctor != null)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp16(this);
        }
    }
    private static XLua.DelegateBridge _c__Hotfix0_ctor;
    public void Init(List<TitleInfo> infos)
    {
        if (__Hotfix0_Init != null)
        {
            __Hotfix0_Init.__Gen_Delegate_Imp20(this, infos);
            return;
        }
        // Clearing first makes Init a full rebuild, so calling it twice does not duplicate
        // entries.
        this.m_titleDatas.Clear();
        for (int i = 0; i < infos.Count; i++)
        {
            // Of IDs 48, 49 and 50, a Warrior keeps only 50, a Wizard only 49 and a Taoist only
            // 48. Any other class keeps all three.
            if (PlayerClass == MirClass.Warrior)
            {
                if (infos[i].ID == 48 || infos[i].ID == 49)
                {
                    continue;
                }
            }
            else if (PlayerClass == MirClass.Wizard)
            {
                if (infos[i].ID == 48 || infos[i].ID == 50)
                {
                    continue;
                }
            }
            else if (PlayerClass == MirClass.Taoist)
            {
                if (infos[i].ID == 49 || infos[i].ID == 50)
                {
                    continue;
                }
            }
            // The first record of a type creates its list and later records append to it. For
            // example, types 1, 2, 1 yield two keys, with key 1 holding two titles.
            if (!this.m_titleDatas.ContainsKey(infos[i].Type))
            {
                List<TitleData> titleDatas = new List<TitleData>();
                titleDatas.Add(new TitleData(infos[i]));
                this.m_titleDatas.Add(infos[i].Type, titleDatas);
            }
            else
            {
                this.m_titleDatas[infos[i].Type].Add(new TitleData(infos[i]));
            }
        }
    }
    private static XLua.DelegateBridge __Hotfix0_Init;

    public void ChangeTitleState(ClientTitleState data)
    {
        if (__Hotfix0_ChangeTitleState != null)
        {
            __Hotfix0_ChangeTitleState.__Gen_Delegate_Imp20(this, data);
            return;
        }
        // Every TitleData whose ID matches is updated, not just the first one.
        foreach (List<TitleData> titleData in m_titleDatas.Values)
        {
            for (int i = 0; i < titleData.Count; i++)
            {
                if (titleData[i].ID == data.ID)
                {
                    titleData[i].ChangeState(data);
                }
            }
        }
    }
    private static XLua.DelegateBridge __Hotfix0_ChangeTitleState;
    public void GetWearTitle(int id)
    {
        if (__Hotfix0_GetWearTitle != null)
        {
            __Hotfix0_GetWearTitle.__Gen_Delegate_Imp46(this, id);
            return;
        }
        // The loop keeps the last match. An unmatched nonzero id leaves wearTitle unchanged.
        foreach (List<TitleData> titleData in m_titleDatas.Values)
        {
            for (int i = 0; i < titleData.Count; i++)
            {
                if (titleData[i].ID == id)
                {
                    wearTitle = titleData[i];
                }
            }
        }
        // ID 0 means no worn title. It is checked after the loop, so it clears wearTitle even if
        // some entry had ID 0.
        if (id == 0)
        {
            wearTitle = null;
        }
    }
    private static XLua.DelegateBridge __Hotfix0_GetWearTitle;

    public void GetNewTitle(int id)
    {
        if (__Hotfix0_GetNewTitle != null)
        {
            __Hotfix0_GetNewTitle.__Gen_Delegate_Imp46(this, id);
            return;
        }
        foreach (List<TitleData> titleData in m_titleDatas.Values)
        {
            for (int i = 0; i < titleData.Count; i++)
            {
                if (titleData[i].ID == id)
                {
                    titleData[i].NewTitle();
                    // One message box opens for each matching entry, and the title is marked new
                    // before the box is built.
                    DXMessageBox messageBox = DXManager.InitObject<DXMessageBox>();
                    messageBox.message = $"恭喜您获得一个新称号\n{titleData[i].Name}";
                    messageBox.caption = "新称号";
                    messageBox.buttons = DXMessageBoxButtons.OK;
                    messageBox.OKButton.Label.Text = "使用";
                    // The handler captures id, so pressing the button only queues a ChangeTitle
                    // request for this title. No local title state changes here.
                    messageBox.OKButton.MouseClick += (o, e) =>
                    {
                        CEnvir.Enqueue(new ChangeTitle() { TitleID = id });
                    };
                }
            }
        }
    }
    private static XLua.DelegateBridge __Hotfix0_GetNewTitle;

    public int GetTitleIconIndex(int id)
    {
        if (__Hotfix0_GetTitleIconIndex != null)
        {
            return (int)__Hotfix0_GetTitleIconIndex.__Gen_Delegate_Imp125(this, id);
        }
        // Returns the IconIndex of the first global entry with this ID, or -1 when none matches.
        for (int i = 0; i < Globals.TitleInfoList.Count; i++)
        {
            if (Globals.TitleInfoList[i].ID == id)
            {
                return Globals.TitleInfoList[i].IconIndex;
            }
        }
        return -1;
    }
    private static XLua.DelegateBridge __Hotfix0_GetTitleIconIndex;
    public int GetTitleFrameCount(int id)
    {
        if (__Hotfix0_GetTitleFrameCount != null)
        {
            return (int)__Hotfix0_GetTitleFrameCount.__Gen_Delegate_Imp125(this, id);
        }
        // Runs the same search as GetTitleIconIndex but returns FrameCount, again with -1 when not
        // found.
        for (int i = 0; i < Globals.TitleInfoList.Count; i++)
        {
            if (Globals.TitleInfoList[i].ID == id)
            {
                return Globals.TitleInfoList[i].FrameCount;
            }
        }
        return -1;
    }
    private static XLua.DelegateBridge __Hotfix0_GetTitleFrameCount;

}
