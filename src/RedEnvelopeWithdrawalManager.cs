/*
 * Singleton that holds the latest bonus data for the panel. Init rebuilds both lists from a
 * PacketData, copies the scalar fields, and only then calls RedEnvelopeWithdrawal.Init, because
 * that method reads everything back from this instance. The UI items also read OnOff and
 * InvitationCode here when they set labels or build the share link.
 */
using System;
using System.Collections.Generic;
using Library;
using Library.SystemModels;
using SingleInstance;

public class RedEnvelopeWithdrawalManager:SingleInstance.SingleInstance<RedEnvelopeWithdrawalManager>
{
	//目标红包数据
	private List<RedEnvelopeTargetData> _RedEnvelopeTargetData=new List<RedEnvelopeTargetData>();
	public List<RedEnvelopeTargetData> RedEnvelopeTargetData
	{
		get { return _RedEnvelopeTargetData; }
	}
	//余额数据
	private List<WithdrawalData> _withdrawalDatas=new List<WithdrawalData>();
	public List<WithdrawalData> withdrawalDatas
	{
		get{ return _withdrawalDatas; }
	}
	//资金
	private int _Balance;
	public int Balance
	{
		get { return _Balance; }
		set { _Balance = value; }
	}
	//过期时间
	private DateTime _OutTime;
	public DateTime OutTime
	{
		get { return _OutTime; }
		set { _OutTime = value; }
	}
	//奖池
	private int _BonusPool;
	public int BonusPool
	{
		get { return _BonusPool; }
		set { _BonusPool = value; }
	}
	//开启与否
	private bool _OnOff;
	public bool OnOff
	{
		get { return _OnOff; }
		set { _OnOff = value; }
	}
	//邀请码
	private string _InvitationCode;
	public string InvitationCode
	{
		get { return _InvitationCode; }
		set { _InvitationCode = value; }
	}
	//邀请人数
	private int _InvitationCount;
	public int InvitationCount
	{
		get { return _InvitationCount; }
		set { _InvitationCount = value; }
	}
	//连续在线
	private int _ContinuousOnlineDays;
	public int ContinuousOnlineDays
	{
		get { return _ContinuousOnlineDays; }
		set { _ContinuousOnlineDays = value; }
	}
	//累计在线
	private int _CumulativeOnlineDays;
	public int CumulativeOnlineDays
	{
		get { return _CumulativeOnlineDays; }
		set { _CumulativeOnlineDays = value; }
	}
	//今日在线
	private int _TodayOnlineTimes;
	public int TodayOnlineTimes
	{
		get { return _TodayOnlineTimes; }
		set { _TodayOnlineTimes = value; }
	}
	//在线时长
	private int _AccumulatedOnlineTimes;
	public int AccumulatedOnlineTimes
	{
		get { return _AccumulatedOnlineTimes; }
		set { _AccumulatedOnlineTimes = value; }
	}

	public void Init(PacketData infos)
	{
		// Both lists are cleared before refilling, so repeated packets replace the entries rather
		// than adding duplicates.
		_RedEnvelopeTargetData.Clear();
		for (int i = 0; i < infos.BonusInfoList.Count; i++)
		{
			_RedEnvelopeTargetData.Add(new RedEnvelopeTargetData(infos.BonusInfoList[i]));
		}
		_withdrawalDatas.Clear();
		for (int i = 0; i < infos.ReceiveList.Count; i++)
		{
			_withdrawalDatas.Add(new WithdrawalData(infos.ReceiveList[i]));
		}
		Balance = infos.Balance;
		// Several packet values are cast to int here, so any fractional part or out-of-range value
		// does not survive the cast.
		BonusPool = (int)infos.BonusPool;
		// OutTime is an absolute moment: the client's current time plus infos.Times days.
		OutTime = Client.Envir.CEnvir.Now.AddDays(infos.Times);
		OnOff = infos.OnOff;
		ContinuousOnlineDays = (int)infos.ContinuousOnlineDays;
		CumulativeOnlineDays = (int)infos.AccumulatedOnlineDays;
		TodayOnlineTimes = (int)infos.TodayOnlineDuration;
		AccumulatedOnlineTimes = (int)infos.AccumulatedOnlineDuration;
		InvitationCode = infos.InvitationCode;
		InvitationCount = infos.InvitationCount;
		// This must stay after every assignment above, or the panel would show the previous
		// packet's values.
		Client.Scenes.GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal.Init();
	}
}
