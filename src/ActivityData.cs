/*
 * Holds one activity's schedule and description text, copied once from a shared ActivityInfo, plus
 * an open flag and end time that change later through ChangeOpenState.
 */
using System;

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
using Library.SystemModels;

public class ActivityData
{
	private int m_id = 0;
	public int ID { get { return m_id; } }
	private string m_name = string.Empty;
	public string Name { get { return m_name; } }
	private int m_type = 0;
	public int Type { get { return m_type; } }
	private string m_days = string.Empty;
	public string Days { get { return m_days; } }
	private string m_times = string.Empty;
	public string Times { get { return m_times; } }
	private int m_level = 1;
	public int Level { get { return m_level; } }
	private string m_explanation = string.Empty;
	public string Explanation { get { return m_explanation; } }
	private string m_rules = string.Empty;
	public string Rules { get { return m_rules; } }
	private string m_rewards = string.Empty;
	public string Rewards { get { return m_rewards; } }

	private bool m_isOpen;
	public bool IsOpen { get { return m_isOpen; } }
	private long m_endTime;
	public long EndTime { get { return m_endTime; } }

	/// <summary>
	/// Copies every descriptive field from the info record; Rules is filled from its Rule member.
	/// The open flag starts false until the server reports the activity open.
	/// </summary>
	public ActivityData(Library.SystemModels.ActivityInfo data)
	{
		m_id = data.ID;
		m_name = data.Name;
		m_type = data.Type;
		m_days = data.Days;
		m_times = data.Times;
		m_level = data.Level;
		m_explanation = data.Explanation;
		m_rules = data.Rule;
		m_rewards = data.Rewards;
		m_isOpen = false;
	}

	/// <summary>
	/// Both values are overwritten together, so a close message also replaces the stored end time
	/// with whatever it carries.
	/// </summary>
	public void ChangeOpenState(bool open, long time)
	{
		m_isOpen = open;
		this.m_endTime = time;
	}
}
