/*
 * Drives a tabbed welfare window with seven panels, each opened by its own button. A click shows
 * that panel, hides the others and gives its button the highlight sprite while every other button
 * gets the dim one. It clears that tab's badge and, for all tabs except reward exchange, enqueues
 * a request packet through CEnvir. It also sets the shared title text on OnlineRewardsBox.
 * ChangeTip folds the six per-tab badges into the single WelfareTips badge on the top button bar.
 * Pointer handlers set the map control's button state the same way WeChatAttention does.
 */
using UnityEngine;
using Client.Scenes;
using Client.Scenes.Views;
using Client.Envir;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Library.Network.ClientPackets;

public class WelfareActivities : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Highlight sprite for the selected tab button, loaded in Awake.
    /// </summary>
    [HideInInspector]
    public Sprite liangSprite;
    /// <summary>
    /// Dim sprite applied to every unselected tab button.
    /// </summary>
    [HideInInspector]
    public Sprite anSptite;


    /// <summary>
    /// 每日充值
    /// </summary>
    public RectTransform DailyRechargeContent;
    public Button DailyRechargeBtn;
    public GameObject DailyRechargeObject;
    public DailyRecharge DailyRecharge;
    public Image DailyRechargeTips;


    /// <summary>
    /// 账号在线
    /// </summary>
    public Button OnlineButton;
    public GameObject OnlineObject;
    public Image OnlineTips;

    /// <summary>
    /// 等级投资
    /// </summary>
    public Button LevelInvestmentBtn;
    public GameObject LevelInvestmentObject;
    public RectTransform LevelInvestmentContent;
    public LevelInvestment LevelInvestment;
    public Image LevelInvestmentTips;

    /// <summary>
    /// 至尊卡
    /// </summary>
    public Button MonthlyCardBtn;
    public GameObject MonthlyCardObject;
    public RectTransform WeekContent;
    public RectTransform MonthContent;
    public MonthlyCard MonthlyCard;
    public Image MonthlyCardTips;

    /// <summary>
    /// 奖励兑换
    /// </summary>
    public Button RewardExchangeBtn;
    public GameObject RewardExchangeObject;
    public ExchangeCode ExchangeCode;
    /// <summary>
    /// 每日精选
    /// </summary>
    public DailyPicks DailyPicks;
    public RectTransform DailyPicksContent;
    public Button DailyPicksBtn;
    public GameObject DailyPicksObject;
    public Image DailyPicksTips;
   
    /// <summary>
    /// 宝石特惠
    /// </summary>

    public GemSpecial GemSpecial;
    public RectTransform GemSpecialContent;
    public Button GemSpecialsBtn;
    public GameObject GemSpecialObject;
    public Image GemSpecialTips;

    public void OnPointerDown(PointerEventData eventData)
    {

        // A right press marks the map control's button as Right. Other buttons are ignored.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (GameScene.Game != null)
            {
                GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Every release resets the state to Middle, whichever button was pressed.
        if (GameScene.Game != null)
        {
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }


    // Use this for initialization
    void Awake()
    {
        // Resources.Load returns null for a missing path, so the tab buttons would then show no
        // sprite.
        liangSprite = Resources.Load<Sprite>("UI/background/ui_quliang");
        anSptite = Resources.Load<Sprite>("UI/background/ui_quan");
        // All six badges start hidden. ChangeTip is not called here, so WelfareTips keeps its
        // state until a tab is clicked or ChangeTip runs from elsewhere.
        DailyRechargeTips.gameObject.SetActive(false);
        OnlineTips.gameObject.SetActive(false);
        LevelInvestmentTips.gameObject.SetActive(false);
        MonthlyCardTips.gameObject.SetActive(false);
        DailyPicksTips.gameObject.SetActive(false);
        GemSpecialTips.gameObject.SetActive(false);


        // The online tab also hides OnlineRedTips on the top button bar, besides clearing its own
        // badge. The own badge is hidden before ChangeTip so the summary badge reflects it; in the
        // reverse order WelfareTips could stay lit while no tab badge is showing.
        OnlineButton.onClick.AddListener(() =>
        {
            OnlineObject.SetActive(true);
            DailyRechargeObject.SetActive(false);
            LevelInvestmentObject.SetActive(false);
            MonthlyCardObject.SetActive(false);
            RewardExchangeObject.SetActive(false);
            DailyPicksObject.SetActive(false);
            GemSpecialObject.SetActive(false);
            OnlineTips.gameObject.SetActive(false);
            GameScene.Game.TopButtonArrayBox.OnlineRedTips.Visible = false;
            ChangeTip();
            GemSpecialsBtn.GetComponent<Image>().sprite = anSptite;
            RewardExchangeBtn.GetComponent<Image>().sprite = anSptite;
            OnlineButton.GetComponent<Image>().sprite = liangSprite;
            DailyRechargeBtn.GetComponent<Image>().sprite = anSptite;
            LevelInvestmentBtn.GetComponent<Image>().sprite = anSptite;
            MonthlyCardBtn.GetComponent<Image>().sprite = anSptite;
            DailyPicksBtn.GetComponent<Image>().sprite = anSptite;
            // GetOnlineId asks the server for the online reward data this panel shows.
            CEnvir.Enqueue(new GetOnlineId());
            GameScene.Game.OnlineRewardsBox.TitleLabel.Text = "在线奖励";
        });

        // Same sequence as the online tab: show this panel, clear its badge, recompute the
        // summary, highlight this button, then request the daily gift bag ids.
        DailyRechargeBtn.onClick.AddListener(() =>
        {
            OnlineObject.SetActive(false);
            DailyRechargeObject.SetActive(true);
            LevelInvestmentObject.SetActive(false);
            MonthlyCardObject.SetActive(false);
            RewardExchangeObject.SetActive(false);
            DailyPicksObject.SetActive(false);
            GemSpecialObject.SetActive(false);
            DailyRechargeTips.gameObject.SetActive(false);
            ChangeTip();
            GemSpecialsBtn.GetComponent<Image>().sprite = anSptite;
            RewardExchangeBtn.GetComponent<Image>().sprite = anSptite;
            OnlineButton.GetComponent<Image>().sprite = anSptite;
            DailyRechargeBtn.GetComponent<Image>().sprite = liangSprite;
            LevelInvestmentBtn.GetComponent<Image>().sprite = anSptite;
            MonthlyCardBtn.GetComponent<Image>().sprite = anSptite;
            DailyPicksBtn.GetComponent<Image>().sprite = anSptite;
            CEnvir.Enqueue(new GetEveryDayGiftBagId());

            GameScene.Game.OnlineRewardsBox.TitleLabel.Text = "每日充值";
        });
        // Level investment tab: after the panel swap and badge clear it enqueues
        // GetInvestmentInfo. Sprite and title updates are local and take effect at once.
        LevelInvestmentBtn.onClick.AddListener(() =>
        {
            OnlineObject.SetActive(false);
            DailyRechargeObject.SetActive(false);
            LevelInvestmentObject.SetActive(true);
            MonthlyCardObject.SetActive(false);
            RewardExchangeObject.SetActive(false);
            DailyPicksObject.SetActive(false);
            GemSpecialObject.SetActive(false);
            LevelInvestmentTips.gameObject.SetActive(false);
            ChangeTip();
            GemSpecialsBtn.GetComponent<Image>().sprite = anSptite;
            RewardExchangeBtn.GetComponent<Image>().sprite = anSptite;
            OnlineButton.GetComponent<Image>().sprite = anSptite;
            DailyRechargeBtn.GetComponent<Image>().sprite = anSptite;
            LevelInvestmentBtn.GetComponent<Image>().sprite = liangSprite;
            MonthlyCardBtn.GetComponent<Image>().sprite = anSptite;
            DailyPicksBtn.GetComponent<Image>().sprite = anSptite;


            CEnvir.Enqueue(new GetInvestmentInfo());
            GameScene.Game.OnlineRewardsBox.TitleLabel.Text = "等级投资";
        });
        // Monthly card tab sets the title before enqueuing GetPrivilegeInfo. Both steps are
        // independent, so their order has no effect.
        MonthlyCardBtn.onClick.AddListener(() =>
        {
            OnlineObject.SetActive(false);
            DailyRechargeObject.SetActive(false);
            LevelInvestmentObject.SetActive(false);
            MonthlyCardObject.SetActive(true);
            RewardExchangeObject.SetActive(false);
            DailyPicksObject.SetActive(false);
            GemSpecialObject.SetActive(false);
            MonthlyCardTips.gameObject.SetActive(false);
            ChangeTip();
            GemSpecialsBtn.GetComponent<Image>().sprite = anSptite;
            RewardExchangeBtn.GetComponent<Image>().sprite = anSptite;
            OnlineButton.GetComponent<Image>().sprite = anSptite;
            DailyRechargeBtn.GetComponent<Image>().sprite = anSptite;
            LevelInvestmentBtn.GetComponent<Image>().sprite = anSptite;
            MonthlyCardBtn.GetComponent<Image>().sprite = liangSprite;
            DailyPicksBtn.GetComponent<Image>().sprite = anSptite;
            GameScene.Game.OnlineRewardsBox.TitleLabel.Text = "至尊卡";

            CEnvir.Enqueue(new GetPrivilegeInfo());
        });
        // Reward exchange differs from the other tabs: it has no badge, so it neither clears one
        // nor calls ChangeTip. It sends no packet and only empties the exchange code input, so
        // each visit starts with a blank field.
        RewardExchangeBtn.onClick.AddListener(() =>
        {
            OnlineObject.SetActive(false);
            DailyRechargeObject.SetActive(false);
            LevelInvestmentObject.SetActive(false);
            MonthlyCardObject.SetActive(false);
            RewardExchangeObject.SetActive(true);
            DailyPicksObject.SetActive(false);
            GemSpecialObject.SetActive(false);
            GemSpecialsBtn.GetComponent<Image>().sprite = anSptite;
            OnlineButton.GetComponent<Image>().sprite = anSptite;
            DailyRechargeBtn.GetComponent<Image>().sprite = anSptite;
            LevelInvestmentBtn.GetComponent<Image>().sprite = anSptite;
            MonthlyCardBtn.GetComponent<Image>().sprite = anSptite;
            RewardExchangeBtn.GetComponent<Image>().sprite = liangSprite;
            DailyPicksBtn.GetComponent<Image>().sprite = anSptite;
            ExchangeCode.WXExchangeInput.text = string.Empty;
            GameScene.Game.OnlineRewardsBox.TitleLabel.Text = "奖励兑换";
        });
        // Daily picks tab: same panel, badge and highlight steps, then it requests the daily picks
        // list with GetEveryGify.
        DailyPicksBtn.onClick.AddListener(() =>
        {
            OnlineObject.SetActive(false);
            DailyRechargeObject.SetActive(false);
            LevelInvestmentObject.SetActive(false);
            MonthlyCardObject.SetActive(false);
            RewardExchangeObject.SetActive(false);
            DailyPicksObject.SetActive(true);
            GemSpecialObject.SetActive(false);
            DailyPicksTips.gameObject.SetActive(false);
            ChangeTip();
            GemSpecialsBtn.GetComponent<Image>().sprite = anSptite;
            OnlineButton.GetComponent<Image>().sprite = anSptite;
            DailyRechargeBtn.GetComponent<Image>().sprite = anSptite;
            LevelInvestmentBtn.GetComponent<Image>().sprite = anSptite;
            MonthlyCardBtn.GetComponent<Image>().sprite = anSptite;
            RewardExchangeBtn.GetComponent<Image>().sprite = anSptite;
            DailyPicksBtn.GetComponent<Image>().sprite = liangSprite;
            GameScene.Game.OnlineRewardsBox.TitleLabel.Text = "每日精选";
            CEnvir.Enqueue(new GetEveryGify());
        });
        // Gem special tab: same steps, ending with a GetGemGify request.
        GemSpecialsBtn.onClick.AddListener(() =>
        {
            OnlineObject.SetActive(false);
            DailyRechargeObject.SetActive(false);
            LevelInvestmentObject.SetActive(false);
            MonthlyCardObject.SetActive(false);
            RewardExchangeObject.SetActive(false);
            DailyPicksObject.SetActive(false);
            GemSpecialObject.SetActive(true);
            GemSpecialTips.gameObject.SetActive(false);
            ChangeTip();
            OnlineButton.GetComponent<Image>().sprite = anSptite;
            DailyRechargeBtn.GetComponent<Image>().sprite = anSptite;
            LevelInvestmentBtn.GetComponent<Image>().sprite = anSptite;
            MonthlyCardBtn.GetComponent<Image>().sprite = anSptite;
            RewardExchangeBtn.GetComponent<Image>().sprite = anSptite;
            DailyPicksBtn.GetComponent<Image>().sprite = anSptite;
            GemSpecialsBtn.GetComponent<Image>().sprite = liangSprite;
            GameScene.Game.OnlineRewardsBox.TitleLabel.Text = "宝石特惠";
            CEnvir.Enqueue(new GetGemGify());
        });
    }
    /// <summary>
    /// Uses activeSelf, so a badge counts as showing even when its parent panel or button is
    /// inactive. For example, if only MonthlyCardTips is active and the monthly card tab is open,
    /// clicking it hides that badge first, and then WelfareTips is hidden. If DailyPicksTips were
    /// still active, WelfareTips would stay visible.
    /// </summary>
    public void ChangeTip()
    {
        if (DailyRechargeTips.gameObject.activeSelf || OnlineTips.gameObject.activeSelf || LevelInvestmentTips.gameObject.activeSelf || DailyPicksTips.gameObject.activeSelf || GemSpecialTips.gameObject.activeSelf || MonthlyCardTips.gameObject.activeSelf)
        {
            GameScene.Game.TopButtonArrayBox.WelfareTips.Visible = true;
            return;
        }
        // Reached only when no badge is active, so the summary badge is hidden.
        if (!DailyRechargeTips.gameObject.activeSelf && !OnlineTips.gameObject.activeSelf && !LevelInvestmentTips.gameObject.activeSelf && !DailyPicksTips.gameObject.activeSelf && !GemSpecialTips.gameObject.activeSelf && !MonthlyCardTips.gameObject.activeSelf)
        {
            GameScene.Game.TopButtonArrayBox.WelfareTips.Visible = false;
        }

    }
}
