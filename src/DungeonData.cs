/*
 * DungeonData is a read-only client copy of one ClientBossCopyInfo, and DungeonManager groups
 * those copies by type for the dungeon panel. Init keeps type 1 entries ordered by Level and type
 * 2 entries ordered by VIPLevel, and drops every other type. It stores the two groups under keys 1
 * and 2, then rebuilds the panel and shows the first type 1 dungeon.
 */
using System;
using System.Collections.Generic;
using Client.Scenes;
using Library;
using Library.SystemModels;
using SingleInstance;
using System.Linq;

public class DungeonData
{
	//副本Index
	private int m_Index;
	//地图文件名
	private string m_MapFileName;
	//描述
	private string m_Description;
	//等级
	private int m_Level;
	//BossID
	private int m_BossID;
	//本日进入次数
	private int m_EnterCount;
	//剩余进入次数
	private int m_CanEnterCount;
	//奖励物品列表
	private List<string> m_Rewards;
	//可能掉落奖励
	private List<int> m_MayDrop;
	//参与方式
	private string m_FBname;
    //类型
	private int m_type;
	//vip限制等级
	private int m_viplevel;
	public int Index => m_Index;
	public string MapFileName => m_MapFileName;
	public string Description => m_Description;
	public int Level => m_Level;
	public int BossID => m_BossID;
	public int EnterCount => m_EnterCount;
	public int CanEnterCount => m_CanEnterCount;
	public List<string> Rewards => m_Rewards;
	public List<int> MayDrop => m_MayDrop;
	public string FBname => m_FBname;
	public int Type => m_type;
	public int viplevel => m_viplevel;
	public DungeonData(ClientBossCopyInfo info)
	{
		m_Index = info.Index;
		m_MapFileName = info.MapFileName;
		m_Description = info.Description;
		m_Level = info.Level;
		m_BossID = info.BossID;
		m_EnterCount = info.EnterCount;
		m_CanEnterCount = info.CanEnterCount;
		// Rewards and MayDrop share the list objects of the source info, so later changes to those
		// lists show here too.
		m_Rewards = info.Rewards;
		m_MayDrop = info.MayDrop;
		m_FBname = info.FBname;
        m_type = info.type;
		m_viplevel = info.VIPLevel;
	}
}
//副本数据管理器
public class DungeonManager : SingleInstance.SingleInstance<DungeonManager>
{
	//副本数据(key为副本类型)
	private Dictionary<int, List<DungeonData>> m_DungeonData;
	public Dictionary<int, List<DungeonData>> DungeonData => m_DungeonData;
	public DungeonManager()
	{
		m_DungeonData = new Dictionary<int, List<DungeonData>>();
	}
	public void Init(List<ClientBossCopyInfo> infos)
	{
        var p1 = infos.Where(a => a.type == 1).OrderBy(a => a.Level).ToList();//副本
        var l = new List<DungeonData>();
        foreach (var item in p1)
        {
            l.Add(new DungeonData(item));
        }
        var p2 = infos.Where(a => a.type == 2).OrderBy(a => a.VIPLevel).ToList();//VIP
		var m = new List<DungeonData>();
		foreach (var item in p2)
		{
			m.Add(new DungeonData(item));
		}
		// Clearing first lets Init run again without Add failing on a duplicate key.
		m_DungeonData.Clear();
        m_DungeonData.Add(1, l);
		m_DungeonData.Add(2, m);

		GameScene.Game.DungeonBox.dungeon.Init();
        // This needs at least one type 1 entry, since the first element under key 1 is shown.
        GameScene.Game.DungeonBox.dungeon.CreateDailyActivity(m_DungeonData[1][0]);
    }
}
