/*
 * Fills an honour ranking panel from an OpenHonorChart packet. InitPanel sets the header texts and
 * builds one HonourPrizeNode per reward row. It splits the ranking list into three fixed podium
 * slots plus HonourRankNode rows. Update redraws the countdown every frame from the end time
 * InitPanel stored, and the Tips button shows the stored description. A new touch clears
 * GameScene.Game.MouseItem, which PrizeItem sets when a reward is tapped.
 */
using Client.Controls;
using Client.Envir;
using Client.Models;
using Client.Scenes;
using Client.Scenes.Views;
using Library;
using Library.Network.ServerPackets;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class HonourList : MonoBehaviour, IPointerMoveHandler, IPointerDownHandler, IPointerUpHandler
{
    public RectTransform LeftContent;
    public RectTransform RightContent;
    public Text FirstName;
    public Text FirstNum;
    public Text SecondName;
    public Text SecondNum;
    public Text ThridName;
    public Text ThridNum;
    public Button CloseButton;
    public Button Tips;
    public List<HonourPrizeNode> prizeNodes = new List<HonourPrizeNode>();
    public List<HonourRankNode> rankNodes = new List<HonourRankNode>();
    /// <summary>
    /// Description from the last InitPanel call, shown by the Tips button; before InitPanel the
    /// button shows an empty string.
    /// </summary>
    private string ActivityDes = "";
    public Text HonorWeek;      //跨服荣耀
    public Text ActivityTime;           //活动时间
    public Text CurrentCompetition;         //当前争夺
    public Text Countdown;                  //距离活动结束倒计时
    public Text MatchTomorrow;          //明日争夺
    public MirLibrary library;
    /// <summary>
    /// End of the activity as sent in the packet; Update subtracts CEnvir.Now from it every frame
    /// to drive Countdown.
    /// </summary>
    private DateTime endTime;
    void Awake()
    {
        CEnvir.LibraryList.TryGetValue(LibraryFile.MapAtt, out library);
        CloseButton.onClick.AddListener(() =>
        {
            GameScene.Game.honourListDialog.Visible = false;
        });
        Tips.onClick.AddListener(() =>
        {
            // Toggles the tips box on each press but passes ActivityDes every time, whether the
            // box is being shown or hidden.
            GameScene.Game.TipsBox.IsShow = !GameScene.Game.TipsBox.IsShow;
            GameScene.Game.TipsBox.Tips.Show(ActivityDes);
        });
    }

    public void OnPointerMove(PointerEventData eventData)
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A right-button press on this panel records Right in MapControl.MapButtons, and any
        // release sets it back to Middle, whichever button was released.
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

    public void InitPanel(OpenHonorChart p)
    {
        ActivityDes = p.Description;
        HonorWeek.text = p.HonorWeek;
        ActivityTime.text = p.ActivityTime;
        CurrentCompetition.text = p.CurrentCompetition;
        endTime = p.EndTime;
        MatchTomorrow.text = p.MatchTomorrow;
        // The loop below activates exactly the first rewardList.Count nodes and hides any others,
        // so it does not depend on how many nodes Constitute leaves.
        Helpers.Constitute(ref prizeNodes, p.rewardList.Count, false);
        // Reward column height is 54 per row, plus 4 of padding, plus 5 between rows; three
        // rewards give 3*54+4+2*5 = 176.
        LeftContent.sizeDelta = new Vector2(LeftContent.sizeDelta.x, p.rewardList.Count * 54 + 4 + (p.rewardList.Count - 1) * 5);
        for (int i = 0; i < prizeNodes.Count; i++)
        {
            if (i < p.rewardList.Count)
            {
                prizeNodes[i].SetHonourData(p.rewardList[i].ItemIndex, p.rewardList[i].rank);
                prizeNodes[i].gameObject.SetActive(true);
            }
            else
                prizeNodes[i].gameObject.SetActive(false);
        }

        // The first three ranking entries go to the fixed podium texts, so only the rest need
        // rows. Clearing the texts first means a list shorter than three leaves the unused podium
        // slots blank.
        Helpers.Constitute(ref rankNodes, Math.Max(0, p.rankingList.Count - 3), false);
        FirstName.text = FirstNum.text = SecondName.text = SecondNum.text = ThridName.text = ThridNum.text = "";
        RightContent.sizeDelta = new Vector2(LeftContent.sizeDelta.x, rankNodes.Count * 56 + 7 - (rankNodes.Count - 1) * 8);
        for (int i = 0; i < p.rankingList.Count; i++)
        {
            if (i < 3)
            {
                if (i == 0)
                {
                    FirstName.text = p.rankingList[i].Name;
                    FirstNum.text = p.rankingList[i].Ranking;
                }
                else if (i == 1)
                {
                    SecondName.text = p.rankingList[i].Name;
                    SecondNum.text = p.rankingList[i].Ranking;
                }
                else if (i == 2)
                {
                    ThridName.text = p.rankingList[i].Name;
                    ThridNum.text = p.rankingList[i].Ranking;
                }
            }
            else
            {
                // Entries from the fourth onward map to row i-3 and show i+1 as their place; with
                // five entries, entry 3 fills rankNodes[0] and shows 4.
                int index = i - 3;
                if (index < rankNodes.Count)
                {
                    rankNodes[index].rankNames.text = p.rankingList[i].Name;
                    rankNodes[index].ranks.text = (i + 1).ToString();
                    rankNodes[index].rankNum.text = p.rankingList[i].Ranking;
                }
            }
        }
    }

    /// <summary>
    /// Days, hours and minutes appear only when nonzero, each padded to two digits by "0#", while
    /// seconds always appear. 3725 gives 01时02分05秒, and 3600 gives 01时00秒 because the zero minutes
    /// are skipped. Zero or negative input returns the ended message.
    /// </summary>
    private string TimeToChineseString(int timeInSeconds)
    {
        if (timeInSeconds <= 0)
        {
            return "剩余时间:本次活动已结束";
        }

        TimeSpan timeSpan = new TimeSpan(0, 0, 0, timeInSeconds);
        System.Text.StringBuilder result = new System.Text.StringBuilder();

        if (timeSpan.Days > 0)
        {
            result.Append(timeSpan.Days.ToString("0#"));
            result.Append("天");
        }

        if (timeSpan.Hours > 0)
        {
            result.Append(timeSpan.Hours.ToString("0#"));
            result.Append("时");
        }

        if (timeSpan.Minutes > 0)
        {
            result.Append(timeSpan.Minutes.ToString("0#"));
            result.Append("分");
        }
        result.Append(timeSpan.Seconds.ToString("0#"));
        result.Append("秒");

        return $"剩余时间:{result}";
    }

    void Update()
    {
        Countdown.text = TimeToChineseString((int)(endTime - CEnvir.Now).TotalSeconds);
        // The first touch beginning anywhere clears any item held in MouseItem, such as one placed
        // there by PrizeItem.BtnClick.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                if (GameScene.Game.MouseItem != null)
                    GameScene.Game.MouseItem = null;
            }
        }
    }
}
