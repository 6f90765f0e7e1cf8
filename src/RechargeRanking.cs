/*
 * Drives the recharge ranking panel. InitReward fills the four prize tiers and stores the end
 * time. InitRank fills the ranking rows, the current recharge amount and the entry condition, then
 * sets each tier's claim state from a comma-separated status string. Update redraws the countdown
 * to endTime on every frame. The pointer handlers pass right-button state on to
 * MapControl.MapButtons.
 */
using Client.Envir;
using Client.Scenes;
using Library.Network;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RechargeRanking : MonoBehaviour, IPointerMoveHandler, IPointerDownHandler, IPointerUpHandler {
    public RectTransform LeftContent;
    public RectTransform RightContent;
    public Text rewardTitle;
    public Button CloseButton;
    public Text TimeCoutDown;
    public Text ActivityTime;
    public Text ActivityDes;
    public Text CurRecharge;
    public Text condition;
    public GameObject NoRanks;
    /// <summary>
    /// Looked up from CEnvir.LibraryList in Awake, and stays null if Prguse is not in the list.
    /// </summary>
    public MirLibrary library;
    public List<PrizeNode> prizeNodes = new List<PrizeNode>();
    public List<RankNode> rankNodes = new List<RankNode>();
    public Image Tips;
    public int ActivityIndex;
    /// <summary>
    /// Holds the default DateTime until InitReward runs, so the countdown before then is negative,
    /// gets clamped, and shows "00秒".
    /// </summary>
    private DateTime endTime;

    private void Awake() {
        CEnvir.LibraryList.TryGetValue(Library.LibraryFile.Prguse, out library);
        CloseButton.onClick.AddListener(() => { GameScene.Game.RechargeRankingBox.Visible = false; });

        Helpers.Constitute(ref prizeNodes, 4);
        // Each node gets 100 units plus 20 in all, so 4 nodes give a height of 420.
        LeftContent.sizeDelta = new Vector2(LeftContent.sizeDelta.x, prizeNodes.Count * 100 + 20);

        EventTriggerListener.Add(Tips.transform).onPointerClick += o => {
            GameScene.Game.TipsBox.IsShow = !GameScene.Game.TipsBox.IsShow;
        };
    }

    public void OnPointerMove(PointerEventData eventData) {
    }

    /// <summary>
    /// A right-button press sets MapButtons to Right, and OnPointerUp sets it back to Middle for
    /// any button.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        if (eventData.button == PointerEventData.InputButton.Right) {
            if (GameScene.Game != null) {
                GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (GameScene.Game != null) {
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }

    /// <summary>
    /// 充值红包信息
    /// </summary>
    /// <param name="p"></param>
    public void InitReward(RankingActivity p) {
        ActivityIndex = p.ClientRanking.Index;
        // Date parts are not zero-padded, so month 3 and day 5 show as "3.5" rather than "03.05".
        ActivityTime.text = string.Format("{0}.{1}.{2}-{3}.{4}.{5}", p.ClientRanking.startTime.Year, p.ClientRanking.startTime.Month, p.ClientRanking.startTime.Day, p.ClientRanking.endTime.Year, p.ClientRanking.endTime.Month, p.ClientRanking.endTime.Day);
        ActivityDes.text = p.ClientRanking.Description;
        endTime = p.ClientRanking.endTime;
        if (p.IsCurrentWeek) {
            rewardTitle.text = "当前排名奖励";
        } else {
            rewardTitle.text = "上周排名奖励";
        }
        // A tier is filled only when its list is not null, and a null list leaves that node as it
        // was. The index passed in (1 to 4) becomes GetReward's select value. The fourth node
        // covers places 4 to 10.
        if (p.ClientRanking.FirstRewards != null) {
            prizeNodes[0].SetData(p.ClientRanking.FirstRewards, 1);
            prizeNodes[0].CompleteText.text = "未达成";
            prizeNodes[0].rewaed.text = "充值\n第1名";
        }
        if (p.ClientRanking.SecondRewards != null) {
            prizeNodes[1].SetData(p.ClientRanking.SecondRewards, 2);
            prizeNodes[1].CompleteText.text = "未达成";
            prizeNodes[1].rewaed.text = "充值\n第2名";
        }
        if (p.ClientRanking.ThirdRewards != null) {
            prizeNodes[2].SetData(p.ClientRanking.ThirdRewards, 3);
            prizeNodes[2].CompleteText.text = "未达成";
            prizeNodes[2].rewaed.text = "充值\n第3名";
        }
        if (p.ClientRanking.FourthRewards != null) {
            prizeNodes[3].SetData(p.ClientRanking.FourthRewards, 4);
            prizeNodes[3].CompleteText.text = "未达成";
            prizeNodes[3].rewaed.text = "充值\n第4-10名";
        }
    }

    /// <summary>
    /// 当前充值排行信息
    /// </summary>
    /// <param name="p"></param>
    public void InitRank(RankingTop p) {
        //排行榜当前充值
        CurRecharge.text = $"当前充值：<color=#09e127>{p.money}</color>元";
        condition.text = "上榜条件：<color=#09e127>" + p.condition + "</color>";
        // Constitute is called with the number of rank entries, and RightContent gets 36 units per
        // node, so 10 nodes give 360.
        Helpers.Constitute(ref rankNodes, p.RankTopList.Count);
        RightContent.sizeDelta = new Vector2(LeftContent.sizeDelta.x, rankNodes.Count * 36);
        if (p.RankTopList.Count > 0) {
            NoRanks.SetActive(false);
            RightContent.gameObject.SetActive(true);
            for (int i = 0; i < p.RankTopList.Count; i++) {
                // This guard skips entries that have no node to show them.
                if (i < rankNodes.Count) {
                    rankNodes[i].SetData(p.RankTopList[i]);
                }
            }
        } else {
            NoRanks.SetActive(true);
            RightContent.gameObject.SetActive(false);
        }

        //领取状态
        string[] strStatus = p.btnStatus.Split(",");
        // Claim states apply only when the status count equals the node count. "1,0,0,2" makes
        // node 0 claimable and enabled, nodes 1 and 2 not reached, and node 3 achieved. Any value
        // other than "0", "1" or "2" leaves its node unchanged.
        if (prizeNodes.Count == strStatus.Length) {
            for (int i = 0; i < strStatus.Length; i++) {
                switch (strStatus[i]) {
                    case "0":
                        prizeNodes[i].CompleteText.text = "未达成";
                        prizeNodes[i].CompleteBtn.enabled = false;
                        break;
                    case "1":
                        prizeNodes[i].CompleteText.text = "可领取";
                        prizeNodes[i].CompleteBtn.enabled = true;
                        break;
                    case "2":
                        prizeNodes[i].CompleteText.text = "已达成";
                        prizeNodes[i].CompleteBtn.enabled = false;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Larger units that are zero are left out, while seconds always appear. "0#" pads to at least
    /// two digits, so 90061 seconds gives "01天01时01分01秒".
    /// </summary>
    private string TimeToChineseString(int timeInSeconds) {
        if (timeInSeconds < 0) timeInSeconds = 0;
        TimeSpan timeSpan = new TimeSpan(0, 0, 0, timeInSeconds);
        StringBuilder st = new StringBuilder();
        if (timeSpan.Days > 0) {
            st.Append(timeSpan.Days.ToString("0#"));
            st.Append("天");
        }
        if (timeSpan.Hours > 0) {
            st.Append(timeSpan.Hours.ToString("0#"));
            st.Append("时");
        }
        if (timeSpan.Minutes > 0) {
            st.Append(timeSpan.Minutes.ToString("0#"));
            st.Append("分");
        }
        st.Append(timeSpan.Seconds.ToString("0#"));
        st.Append("秒");
        return st.ToString();
    }

    private void Update() {
        // The (int) cast drops fractional seconds before formatting.
        TimeCoutDown.text = TimeToChineseString((int)(endTime - CEnvir.Now).TotalSeconds);
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            // The start of the first touch clears the item held by the mouse.
            if (touch.phase == TouchPhase.Began) {
                if (GameScene.Game.MouseItem != null) {
                    GameScene.Game.MouseItem = null;
                }
            }
        }
    }
}
