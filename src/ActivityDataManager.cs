/*
 * Keeps the client's activity list as a singleton, grouped by activity type: Init rebuilds the
 * groups from info records, and ActivityOpen later updates entries' open state by ID.
 */
using System;
using System.Collections.Generic;

using Library.Network;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Client;
using Client.Envir;
using Client.Scenes;
using Client.Scenes.LobbyScene;
using Client.UserModels;
using Client.ClientControls;
using Client.Properties;
using Client.Controls;
using SingleInstance;
using Library.SystemModels;

public class ActivityDataManager : SingleInstance<ActivityDataManager>
{
	private Dictionary<int, List<ActivityData>> m_activityData;
	public Dictionary<int, List<ActivityData>> activityData
	{
		get
		{
			return m_activityData;
		}
	}

	public ActivityDataManager()
	{
		m_activityData = new Dictionary<int, List<ActivityData>>();
	}

	/// <summary>
	/// Clears first so a repeated call replaces rather than appends; records keep their input order
	/// within each type list, and an empty list leaves no groups.
	/// </summary>
	public void Init(List<ActivityInfo> infos)
	{
		m_activityData.Clear();

		for(int i = 0; i < infos.Count; i++)
		{
			if (!m_activityData.ContainsKey(infos[i].Type))
			{
				List<ActivityData> list = new List<ActivityData>();
				list.Add(new ActivityData(infos[i]));
				m_activityData.Add(infos[i].Type, list);
			}
			else
			{
				m_activityData[infos[i].Type].Add(new ActivityData(infos[i]));

			}
		}
	}

	/// <summary>
	/// Every type group is searched and every entry with a matching ID is updated, so an unknown ID
	/// changes nothing.
	/// </summary>
	public void ActivityOpen(activeOpen p)
	{
		foreach(var key in m_activityData.Keys)
		{
			foreach (var item in m_activityData[key])
			{
				if(item.ID == p.activeID)
				{
					item.ChangeOpenState(p.isOpen, p.second);
				}
			}
		}
	}
}
