/*
 * Hosts the UIOnlineRewards prefab in a fixed 604 by 436 window and uses it for two pages, picked
 * by IsOnline whenever the window's visibility changes. Awake creates the prefab and keeps its
 * WelfareActivities and OnlineRewards components. OnVisibleChanged then leaves exactly one of
 * seven panels active, gives the matching tab button liangSprite and every other tab anSptite, and
 * sets the title to match. IsOnline must be set before Visible changes, because pages are switched
 * only inside that handler. Dispose destroys the prefab instance.
 */
using Client.Controls;
using Client.UserModels;
using Library;
using UnityEngine;
using UnityEngine.UI;
public class OnlineRewardsDialog : DXWindow
{
    public WelfareActivities WelfareActivities;

    public OnlineRewards OnlineRewards;

    /// <summary> 在线 </summary>
    public bool IsOnline;
    #region 类型
    /// <summary>
    /// 类型
    /// </summary>
    public override WindowType Type
    {
        get
        {
            return WindowType.None;
        }
    }
    #endregion

    #region CustomSize
    public override bool CustomSize
    {
        get
        {
            return true;
        }
    }
    #endregion
    #region 自动显示
    public override bool AutomaticVisiblity
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region 可见改变
    /// <summary>
    /// Runs on both showing and hiding, so the page is reapplied either way from the IsOnline value
    /// at that moment.
    /// </summary>
    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);
        // Nothing changes when WelfareActivities is null, as after Dispose; the panels and title
        // keep their last state.
        if (WelfareActivities == null) return;
        // Online page: OnlineObject is the only active panel among the seven.
        if (IsOnline)
        {
             WelfareActivities.DailyRechargeObject.SetActive(false);
                WelfareActivities.OnlineObject.SetActive(true);
                WelfareActivities.LevelInvestmentObject.SetActive(false);
                WelfareActivities.MonthlyCardObject.SetActive(false);
                WelfareActivities.RewardExchangeObject.SetActive(false);
                WelfareActivities.DailyPicksObject.SetActive(false);
                WelfareActivities.GemSpecialObject.SetActive(false);



                // The tab sprites follow the active panel: the online button gets liangSprite and
                // the other six buttons get anSptite.
                WelfareActivities.DailyRechargeBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            WelfareActivities.OnlineButton.GetComponent<Image>().sprite = WelfareActivities.liangSprite;
            WelfareActivities.LevelInvestmentBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            WelfareActivities.MonthlyCardBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            WelfareActivities.RewardExchangeBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            WelfareActivities.DailyPicksBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            WelfareActivities.GemSpecialsBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            TitleLabel.Text = "在线奖励";
            return;
        }
        else
        {
            // Daily recharge page: only DailyRechargeObject is active, and its button alone gets
            // liangSprite.
            WelfareActivities.DailyRechargeObject.SetActive(true);
                WelfareActivities.OnlineObject.SetActive(false);
                WelfareActivities.LevelInvestmentObject.SetActive(false);
                WelfareActivities.MonthlyCardObject.SetActive(false);
                WelfareActivities.RewardExchangeObject.SetActive(false);
                WelfareActivities.DailyPicksObject.SetActive(false);
                WelfareActivities.GemSpecialObject.SetActive(false);



                WelfareActivities.DailyRechargeBtn.GetComponent<Image>().sprite = WelfareActivities.liangSprite;
            WelfareActivities.OnlineButton.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            WelfareActivities.LevelInvestmentBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            WelfareActivities.MonthlyCardBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            WelfareActivities.RewardExchangeBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            WelfareActivities.DailyPicksBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            WelfareActivities.GemSpecialsBtn.GetComponent<Image>().sprite = WelfareActivities.anSptite;
            // Replaces the 在线奖励 title that Awake sets.
            TitleLabel.Text = "每日充值";
        }
    }

    #endregion

    #region 唤醒
    protected override void Awake()
    {
        base.Awake();

        gameObject.name = "OnlineRewardsDialog";

        //基本设置
        TitleLabel.Text = "在线奖励";
        Opacity = 0.7f;
        BackColour = new Color(0.0627451f, 0.03137255f, 0.03137255f);
        ForeColour = new Color(0.0627451f, 0.03137255f, 0.03137255f);
        Movable = false;
        DrawTexture = true;
        Size = new Vector2Int(604, 436);
        IsControl = false;
        // The instance is parented to the window, and setting localPosition afterwards overrides
        // the world position SetParent keeps.
        GameObject OnlineRewardsPrefab = UnityEngine.GameObject.Instantiate(Resources.Load("Prefabs/UIOnlineRewards") as GameObject);
        OnlineRewardsPrefab.transform.SetParent(transform);
        OnlineRewardsPrefab.transform.localPosition = new Vector3(2, -33, 0);
        // Both components are read from the instance root, so both must sit on the prefab's root
        // object, which they then share.
        WelfareActivities = OnlineRewardsPrefab.GetComponent<WelfareActivities>();
        OnlineRewards = OnlineRewardsPrefab.GetComponent<OnlineRewards>();
    }

    #endregion
    #region 销毁
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            // WelfareActivities and OnlineRewards are taken from the same root object, so both
            // Destroy calls target that one instance.
            if (WelfareActivities != null)
            {
                UnityEngine.Object.Destroy(WelfareActivities.gameObject);
                // Nulling this makes any later OnVisibleChanged return early instead of touching
                // destroyed objects.
                WelfareActivities = null;
            }

            if (OnlineRewards!= null)
            {
                UnityEngine.Object.Destroy(OnlineRewards.gameObject);
                OnlineRewards = null;
            }
        }
    }

    #endregion


}
