/*
 * Drives the week-card and month-card panel in the welfare activities view. MonthlyCardManager
 * fills the card data and then calls WeekInit or MonthInit. Those methods read that data, plus the
 * day counts stored earlier by ChangeBuy, to lay out the price or status label, the item icon, the
 * renew and buy buttons, the supplementary text rows and the reward totals. Buy and renew clicks
 * build packets from the same card data and send them through CEnvir.Enqueue. The week and month
 * paths mirror each other and differ only in which card data, day count and widgets they use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Library.SystemModels;
using Library;
using Library.Network.ClientPackets;
using Client.Envir;
using Client.Scenes;

public class MonthlyCard : MonoBehaviour
{
    public Button WeekBuyButton, MonthBuyButton;
    public RawImage WeekRawImage, MonthRawImage;
    public Text WeekPrice, MonthPrice, WeekDurationDays, WeekRewards, WeekCountRewards, MonthDurationDays, MonthRewards, MonthCountRewards;

    /// <summary>
    /// Pooled text rows for the supplementary lines. The Init methods pass the list by ref to
    /// Helpers.Constitute and then fill each row by index.
    /// </summary>
    public List<Text> monthSupplementarylist = new List<Text>();
    public List<Text> weekSupplementarylist = new List<Text>();
    private Client.Envir.MirLibrary library;
    /// <summary>
    /// Validity day counts for the week and month cards, written only by ChangeBuy. The Init
    /// methods read them, so ChangeBuy must run first for the labels to be current. A value of 0
    /// hides the renew button.
    /// </summary>
    private int silverCardDays;
    private int goldCardDays;
    public bool IsSd = false;
    public bool IsCk = false;

    public Button WeekRenew, MonthRenew;

    void Awake()
    {
        WeekBuyButton.onClick.AddListener(WeekBuyClick);
        MonthBuyButton.onClick.AddListener(MonthBuyClick);

        // Renew opens a yes/no confirmation box. Only the Yes click enqueues GetPrivilege, using
        // the week card's Type as read at click time, which is the same packet the buy button
        // sends when State is 2.
        WeekRenew.onClick.AddListener(() =>
        {
            var messagebox = DXManager.InitObject<Client.Controls.DXMessageBox>();
            messagebox.message = "确定开通周卡吗？";
            messagebox.caption = "周卡";
            messagebox.buttons = Client.Controls.DXMessageBoxButtons.YesNo;
            messagebox.YesButton.MouseClick += (o, e) =>
            {
                CEnvir.Enqueue(new GetPrivilege() { Type = MonthlyCardManager.instance.WeekCardData.Type });
            };
        });

        // Month counterpart of the renew handler above; it sends the month card's Type.
        MonthRenew.onClick.AddListener(() =>
        {
            var messagebox = DXManager.InitObject<Client.Controls.DXMessageBox>();
            messagebox.message = "确定开通月卡吗？";
            messagebox.caption = "月卡";
            messagebox.buttons = Client.Controls.DXMessageBoxButtons.YesNo;
            messagebox.YesButton.MouseClick += (o, e) =>
            {
                CEnvir.Enqueue(new GetPrivilege() { Type = MonthlyCardManager.instance.MonthlyCardData.Type });
            };
        });
    }
    public void WeekInit()
    {
        CEnvir.LibraryList.TryGetValue(LibraryFile.ItemOwnIcon, out library);

        // The matching activity's Condition is a comma-separated pair. Element 0 is parsed as the
        // item id for the icon, and element 1 is shown as the price text.
        var info = Globals.itemActivyInfosList.FirstOrDefault(a => a.Type == MonthlyCardManager.instance.WeekCardData.Type).Condition.Split(",");

        //领取完或开始
        if (MonthlyCardManager.instance.WeekCardData.State != 2)
        {
            // Any state other than 2 hides the icon, centres a wide price label and lets
            // ChangeReceiveStatus set its text. A state it does not recognise leaves the previous
            // text in place.
            WeekRawImage.gameObject.SetActive(false);
            WeekPrice.rectTransform.sizeDelta = new Vector2(103, 25);
            WeekPrice.alignment = TextAnchor.MiddleCenter;
            WeekPrice.rectTransform.anchoredPosition = Vector3.zero;
            ChangeReceiveStatus(MonthlyCardManager.instance.WeekCardData.State, true);
        }
        else
        {
            // In state 2 the icon is visible, and a narrower label sits to its right showing the
            // price from info.
            WeekRawImage.gameObject.SetActive(true);
            WeekPrice.rectTransform.sizeDelta = new Vector2(48, 25);
            WeekPrice.rectTransform.anchoredPosition = new Vector3(55, 0);
            WeekPrice.alignment = TextAnchor.MiddleLeft;
            WeekPrice.text = info[1];
        }

        if (silverCardDays == 0)
        {
            WeekRenew.gameObject.SetActive(false);
            // With no validity days, the renew button is hidden and the buy button is centred at x
            // = (-230 + width) / 2, so a 100-wide button lands at -65. Otherwise the button sits
            // at -230 + width + 10, which is -120 for the same button.
            WeekBuyButton.GetComponent<RectTransform>().anchoredPosition = new Vector3((-230 + WeekBuyButton.GetComponent<RectTransform>().sizeDelta.x) / 2f, -177);
        }
        else
        {
            WeekRenew.gameObject.SetActive(true);
            WeekBuyButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-230 + (WeekBuyButton.GetComponent<RectTransform>().sizeDelta.x + 10), -177);
        }

        // Supplementary text is split on the full-width comma. The loop writes one row per piece,
        // so it depends on Constitute leaving at least that many rows.
        var suppList = MonthlyCardManager.instance.WeekCardData.Supplementary.Split("，");
        Helpers.Constitute(ref weekSupplementarylist, suppList.Length, false);
        for (int i = 0; i < suppList.Length; i++)
        {
            weekSupplementarylist[i].text = suppList[i];
        }

        // The scroll content height is 18 per row plus 5; for example, 3 rows give 59.
        GameScene.Game.OnlineRewardsBox.WelfareActivities.WeekContent.sizeDelta = new Vector2(GameScene.Game.OnlineRewardsBox.WelfareActivities.WeekContent.sizeDelta.x, weekSupplementarylist.Count * 18 + 5);

        var goods = Globals.GetItemInfo(int.Parse(info[0]));//道具id
        WeekRawImage.texture = library.CreateImage(goods.Image, ImageType.Image).Image;

        WeekDurationDays.text = $"有效期:{silverCardDays}天";
        // ItemId is colon-separated, and its second part is the daily amount. The total multiplies
        // that amount by Condition, so a second part of 10 with Condition 7 shows 70.
        var RewardsContent = MonthlyCardManager.instance.WeekCardData.ItemId.Split(":");
        WeekRewards.text = "每日可领取" + RewardsContent[1] + "金条";
        WeekCountRewards.text = $"共计可获得{int.Parse(RewardsContent[1]) * MonthlyCardManager.instance.WeekCardData.Condition}金条";
    }
    /// <summary>
    /// Repeats WeekInit step for step, using the month card data, goldCardDays and the Month
    /// widgets.
    /// </summary>
    public void MonthInit()
    {
        CEnvir.LibraryList.TryGetValue(LibraryFile.ItemOwnIcon, out library);

        var info = Globals.itemActivyInfosList.FirstOrDefault(a => a.Type == MonthlyCardManager.instance.MonthlyCardData.Type).Condition.Split(",");

        //领取完或开始
        if (MonthlyCardManager.instance.MonthlyCardData.State != 2)
        {
            MonthRawImage.gameObject.SetActive(false);
            MonthPrice.rectTransform.sizeDelta = new Vector2(103, 25);
            MonthPrice.alignment = TextAnchor.MiddleCenter;
            MonthPrice.rectTransform.anchoredPosition = Vector3.zero;
            ChangeReceiveStatus(MonthlyCardManager.instance.MonthlyCardData.State, false);
        }
        else
        {
            MonthRawImage.gameObject.SetActive(true);
            MonthPrice.rectTransform.sizeDelta = new Vector3(48, 25);
            MonthPrice.rectTransform.anchoredPosition = new Vector3(55, 0);
            MonthPrice.alignment = TextAnchor.MiddleLeft;
            MonthPrice.text = info[1];
        }

        if (goldCardDays == 0)
        {
            MonthRenew.gameObject.SetActive(false);
            MonthBuyButton.GetComponent<RectTransform>().anchoredPosition = new Vector3((-230 + MonthBuyButton.GetComponent<RectTransform>().sizeDelta.x) / 2f, -177);
        }
        else
        {
            MonthRenew.gameObject.SetActive(true);
            MonthBuyButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-230 + (MonthBuyButton.GetComponent<RectTransform>().sizeDelta.x + 10), -177);
        }

        var suppList = MonthlyCardManager.instance.MonthlyCardData.Supplementary.Split("，");
        Helpers.Constitute(ref monthSupplementarylist, suppList.Length, false);
        for (int i = 0; i < suppList.Length; i++)
        {
            monthSupplementarylist[i].text = suppList[i];
        }

        GameScene.Game.OnlineRewardsBox.WelfareActivities.MonthContent.sizeDelta = new Vector2(GameScene.Game.OnlineRewardsBox.WelfareActivities.MonthContent.sizeDelta.x, monthSupplementarylist.Count * 18 + 5);

        var goods = Globals.GetItemInfo(int.Parse(info[0]));//道具id
        MonthRawImage.texture = library.CreateImage(goods.Image, ImageType.Image).Image;

        MonthDurationDays.text = $"有效期:{goldCardDays}天";
        var RewardsContent = MonthlyCardManager.instance.MonthlyCardData.ItemId.Split(":");
        MonthRewards.text = "每日可领取" + RewardsContent[1] + "金条";
        MonthCountRewards.text = $"共计可获得{int.Parse(RewardsContent[1]) * MonthlyCardManager.instance.MonthlyCardData.Condition}金条";
    }
    /// <summary>
    /// State 2 sends GetPrivilege with the card Type, and State 1 sends GetPrivilegeInfoId with the
    /// card Id. Any other state makes the click do nothing.
    /// </summary>
    void WeekBuyClick()
    {
        if (MonthlyCardManager.instance.WeekCardData.State == 2)
        {
            CEnvir.Enqueue(new GetPrivilege() { Type = MonthlyCardManager.instance.WeekCardData.Type });
        }
        else if (MonthlyCardManager.instance.WeekCardData.State == 1)
        {
            CEnvir.Enqueue(new GetPrivilegeInfoId() { Id = MonthlyCardManager.instance.WeekCardData.Id });
        }
    }
    void MonthBuyClick()
    {
        if (MonthlyCardManager.instance.MonthlyCardData.State == 2)
        {
            CEnvir.Enqueue(new GetPrivilege() { Type = MonthlyCardManager.instance.MonthlyCardData.Type });
        }
        else if (MonthlyCardManager.instance.MonthlyCardData.State == 1)
        {
            CEnvir.Enqueue(new GetPrivilegeInfoId() { Id = MonthlyCardManager.instance.MonthlyCardData.Id });
        }
    }

    /// <summary>
    /// Only stores the values. New day counts appear on the next WeekInit or MonthInit call. IsSd
    /// and IsCk are not read elsewhere in this class.
    /// </summary>
    public void ChangeBuy(int _silverCardDays, int _goldCardDays, bool _IsSd, bool _IsCk)
    {
        silverCardDays = _silverCardDays;
        goldCardDays = _goldCardDays;
        IsSd = _IsSd;
        IsCk = _IsCk;
    }
    /// <summary>
    /// Sets the week or month price label from a state. ReceiveSuccess and CanReceive each get
    /// their own caption, and any other value leaves the text unchanged.
    /// </summary>
    void ChangeReceiveStatus(int state, bool IsWeek)
    {
        if (IsWeek)
        {
            if (state == (int)ReceiveStatus.ReceiveSuccess)
            {
                WeekPrice.text = "已领取";
            }
            else if (state == (int)ReceiveStatus.CanReceive)
            {
                WeekPrice.text = "领取";
            }
        }
        else
        {
            if (state == (int)ReceiveStatus.ReceiveSuccess)
            {
                MonthPrice.text = "已领取";
            }
            else if (state == (int)ReceiveStatus.CanReceive)
            {
                MonthPrice.text = "领取";
            }
        }
    }
}
