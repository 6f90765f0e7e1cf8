/*
 * Drives the bonus panel. Awake wires the buttons that swap between the target list, the
 * withdrawal panel and the account-binding panel. Init is called by
 * RedEnvelopeWithdrawalManager.Init after it refills its data, and it resizes both scroll
 * contents, writes the summary texts and fills one row per data entry. The pointer handlers hand
 * mouse-button state to the map control while the pointer is over this panel.
 */
using System;
using Library.Network.ClientPackets;
using Client.Controls;
using Client.Scenes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using SingleInstance;
using Client.Envir;
using Library.SystemModels;

public class RedEnvelopeWithdrawal : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Text Amount;
    public Text countdown;
    public Text Cumulative;
    public Text ContinuousOnline;
    public Text CumulativeOnline;
    public Text TodayOnline;
    public Text ShareNumber;
    public Text AccumulatedOnlineTimes;
    public Button CollectAll;
    public Button WithdrawalBtn;
    public Button Bind;
    public Button CloseBtn;
    public Button Tips;
    public GameObject WeikaiqiTip;
    public GameObject MidScrollView;
    //目标list父物体
    public RectTransform content;
    public List<RedEnvelopeTargetItem> RedEnvelopeTargetItems = new List<RedEnvelopeTargetItem>();
    public BindAlipay BindAlipay;
    public Withdrawal Withdrawal;
    public RectTransform WithdrawalContent;
    public List<WithdrawalItem> withdrawalItems = new List<WithdrawalItem>();
    private int WithdrawalCount;
    void Awake()
    {
		//领取全部
		CollectAll.onClick.AddListener(() =>
		{
			CEnvir.Enqueue(new DrawRedPacket
			{
				IsAll = true
			});
		});
		//立即提现
		WithdrawalBtn.onClick.AddListener(() =>
		{
			// The three panels share one area, so each button shows its own panel and hides the
			// other two.
			Withdrawal.gameObject.SetActive(true);
			content.gameObject.SetActive(false);
			BindAlipay.gameObject.SetActive(false);
		});
		//更换账号
		Bind.onClick.AddListener(() =>
		{
			BindAlipay.gameObject.SetActive(true);
			content.gameObject.SetActive(false);
			Withdrawal.gameObject.SetActive(false);
		});
		//关闭按钮
		CloseBtn.onClick.AddListener(() =>
		{
			GameScene.Game.RedEnvelopesBox.Visible = false;
		});
		//提示按钮
		Tips.onClick.AddListener(() =>
		{
			// IsShow is toggled first, so the tips text is loaded only on the click that opens the
			// box.
			GameScene.Game.TipsBox.IsShow = !GameScene.Game.TipsBox.IsShow;
			if (GameScene.Game.TipsBox.IsShow)
			{
				GameScene.Game.TipsBox.Tips.ShowTips("http://update.game.example/upload/GameUpdate/ChuanQi3/Tips/RedEnvelopes.txt");
			}
		});
	}
    public void Init()
    {
        // Each target row takes 60 units of height, so 5 targets give a content height of 300.
        content.sizeDelta = new Vector2(content.sizeDelta.x, RedEnvelopeWithdrawalManager.instance.RedEnvelopeTargetData.Count * 60);
        // Ceiling of count / 3 gives the number of withdrawal rows at three entries per row: 7
        // entries give 2 + 1 = 3 rows.
        if (RedEnvelopeWithdrawalManager.instance.withdrawalDatas.Count % 3 == 0)
        {
            WithdrawalCount = RedEnvelopeWithdrawalManager.instance.withdrawalDatas.Count / 3;
        }
        else
        {
            WithdrawalCount = RedEnvelopeWithdrawalManager.instance.withdrawalDatas.Count / 3 + 1;
        }
        // Height is rows × 45 plus 20 between rows plus 10 at each end: 3 rows give 135 + 40 + 20
        // = 195. With 0 entries, the −20 gap cancels the padding and the height is 0. The width is
        // taken from the target list content.
        WithdrawalContent.sizeDelta = new Vector2(content.sizeDelta.x, WithdrawalCount * 45 + 10 + ((WithdrawalCount - 1) * 20) + 10);
        Amount.text = string.Format("奖池：{0}", RedEnvelopeWithdrawalManager.instance.BonusPool);
        Cumulative.text = string.Format("已累计：{0}元", RedEnvelopeWithdrawalManager.instance.Balance);
        ShareNumber.text = string.Format("分享成功人数：{0}人", RedEnvelopeWithdrawalManager.instance.InvitationCount);
        ContinuousOnline.text = string.Format("连续在线：{0}天", RedEnvelopeWithdrawalManager.instance.ContinuousOnlineDays);
        CumulativeOnline.text = string.Format("累计在线：{0}天", RedEnvelopeWithdrawalManager.instance.CumulativeOnlineDays);
        TodayOnline.text = "今日在线：" + GetFormatTimeFromMinutes(RedEnvelopeWithdrawalManager.instance.TodayOnlineTimes);
        AccumulatedOnlineTimes.text = "累计在线时长："+GetFormatTimeFromMinutes(RedEnvelopeWithdrawalManager.instance.AccumulatedOnlineTimes);
        // The loops below index the item lists up to the data count, so they rely on Constitute
        // leaving at least that many items.
        Helpers.Constitute<RedEnvelopeTargetItem>(ref RedEnvelopeTargetItems, RedEnvelopeWithdrawalManager.instance.RedEnvelopeTargetData.Count, true);
        for (int i = 0; i < RedEnvelopeWithdrawalManager.instance.RedEnvelopeTargetData.Count; i++)
        {
            RedEnvelopeTargetItems[i].SetData(RedEnvelopeWithdrawalManager.instance.RedEnvelopeTargetData[i]);
        }
        Helpers.Constitute<WithdrawalItem>(ref withdrawalItems, RedEnvelopeWithdrawalManager.instance.withdrawalDatas.Count, true);
        for (int i = 0; i < RedEnvelopeWithdrawalManager.instance.withdrawalDatas.Count; i++)
        {
            withdrawalItems[i].SetData(RedEnvelopeWithdrawalManager.instance.withdrawalDatas[i]);
        }
    }
    /// <summary>
    /// Splits minutes into days, hours and minutes and writes only the non-zero parts. 1500 gives 1
    /// day, 60 minutes left, so 1 hour and 0 minutes, giving "1天1小时"; 90 gives "1小时30分钟". A
    /// negative input has no positive part and returns an empty string.
    /// </summary>
    public static string GetFormatTimeFromMinutes(int minutes)
    {
        if (minutes == 0)
        {
            return "0分钟";
        }
        // 计算 天
        int day = (int)Math.Floor(Convert.ToDouble(minutes / (24 * 60)));
        // 计算 小时
        int hour = day > 0 ? (int)Math.Floor(Convert.ToDouble((minutes - day * (24 * 60)) / 60)) : (int)Math.Floor(Convert.ToDouble(minutes / 60));
        // 计算 分钟
        int minute = minutes - day * (24 * 60) - hour * 60;

        string time = "";
        if (day > 0)
        {
            time += day.ToString() + "天";
        }
        if (hour > 0)
		{
            time += hour.ToString() + "小时";
        }
        if (minute > 0)
		{
            time += minute.ToString() + "分钟";
        }

        return time;
    }
    void Update()
    {
        
    }
    /// <summary>
    /// A right-button press on the panel is passed to the map control. The release handler below
    /// resets it to Middle for any button.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right && GameScene.Game != null)
        {
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameScene.Game != null)
        {
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }
}
