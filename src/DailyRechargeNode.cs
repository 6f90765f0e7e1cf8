/*
 * One daily-recharge reward row. SetData shows either a free-gift label, when Condition is 0, or
 * the recharge target and the remaining Money. It then sets the claim button from state and fills
 * one DailyRechargeItem for each reward entry in ItemId. The claim button sends
 * GetEveryDayGiftBagRewark with the row's Id.
 */
using Client.Envir;
using Library;
using Library.Network.ClientPackets;
using Library.SystemModels;
using SingleInstance;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyRechargeNode : MonoBehaviour
{
    public List<DailyRechargeItem> DailyRechargeItems = new List<DailyRechargeItem>();
    public Text TotalAmount;
    public Text RemainingAmount;
    public Button ReceiveBtn;
    public Text ReceiveStatus;

    MirLibrary library;
    private int Id;
    public DailyRechargeData DailyRechargeData;

    private void Awake()
    {
        // The button starts disabled and is enabled only when ChangeReceiveStatus sees state 0.
        ReceiveBtn.enabled = false;
        ReceiveBtn.onClick.AddListener(ReceiveBtnClick);
        CEnvir.LibraryList.TryGetValue(LibraryFile.ProgUse, out library);
    }
    public void SetData(DailyRechargeData data)
    {
        DailyRechargeData = data;
        // A condition of 0 hides the remaining-amount text, because nothing has to be recharged.
        if (data.Condition == 0)
        {
            TotalAmount.text = "免费礼包";
            RemainingAmount.gameObject.SetActive(false);
        }
        else
        {
            TotalAmount.text = string.Format("今日累充{0}元", data.Condition);
            RemainingAmount.gameObject.SetActive(true);
            RemainingAmount.text = string.Format("再充值<color=red>{0}</color>元可领取", data.Money);
        }
        ChangeReceiveStatus(data.state);
        // Looks up the ProgUse library again, as Awake does, before the loop below creates images
        // from it.
        CEnvir.LibraryList.TryGetValue(LibraryFile.ProgUse, out library);
        Id = data.Id;
        // Must leave DailyRechargeItems with at least as many slots as parsed entries, because the
        // loop indexes it by position.
        Helpers.Constitute(ref DailyRechargeItems, Helpers.instance.GetItem(data.ItemId, ";", ",").Count);
        int index = 0;
        foreach (KeyValuePair<int, int> item in Helpers.instance.GetItem(data.ItemId, ";", ","))
        {
            ItemInfo userItem = Globals.GetItemInfo(item.Key);
            int image = userItem.Image;
            if (userItem.Effect == ItemEffect.Gold)
            {
                image = 120;
            }
            DailyRechargeItems[index].SetData(library.CreateImage(image, ImageType.Image).Image, item.Key, item.Value);
            index++;
        }
    }
    void ReceiveBtnClick()
    {
        // Id is whatever the last SetData stored, and 0 before any call.
        CEnvir.Enqueue(new GetEveryDayGiftBagRewark() { EveryDayGiftBagId = Id });
    }

    /// <summary>
    /// A state outside 0, 1 and 2 leaves both the button and the status text unchanged.
    /// </summary>
    private void ChangeReceiveStatus(int state)
    {
        if (state == 0)//可领取
        {
            ReceiveBtn.enabled = true;
            ReceiveStatus.text = "领取";
        }
        else if (state == 1) //已领取
        {
            ReceiveBtn.enabled = false;
            ReceiveStatus.text = "已领取";
        }
        else if (state == 2)//不可领取
        {
            ReceiveBtn.enabled = false;
            ReceiveStatus.text = "不可领取";
        }
    }
}
